// Stand-in for UnityEngine's AudioClip (engine not available here).
namespace UnityEngine
{
    // Blank placeholders are 0 s long.
    public class AudioClip : Object
    {
        public float length;
    }
}
