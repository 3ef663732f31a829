// Stand-in for UnityEngine's Texture and Sprite (engine not available here).
namespace UnityEngine
{
    // Blank art: a name and nothing else.
    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }
}
