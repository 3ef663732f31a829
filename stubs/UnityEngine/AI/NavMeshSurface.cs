// Stand-in for the NavMeshSurface component of Unity's NavMesh components (not available here).
namespace UnityEngine.AI
{
    public enum CollectObjects
    {
        All = 0,
        Volume = 1,
        Children = 2
    }

    public class NavMeshSurface : MonoBehaviour
    {
        public CollectObjects collectObjects;

        // Agents walk straight, so there is nothing to bake.
        public void BuildNavMesh()
        {
        }
    }
}
