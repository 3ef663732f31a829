// Stand-in for UnityEngine's AndroidJavaObject (engine not available here): a type only.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
    }
}
