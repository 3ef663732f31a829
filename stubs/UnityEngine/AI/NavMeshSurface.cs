// Stand-in for the NavMeshSurface component of Unity's NavMesh components (not available here).
using System.Collections.Generic;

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

        // What the last build collected: the solid colliders under this object (Children) or in the scene.
        // Agents walk straight, so there is nothing else to bake.
        [System.NonSerialized]
        internal List<Collider> sources;

        public void BuildNavMesh()
        {
            sources = new List<Collider>();
            foreach (Collider c in collectObjects == CollectObjects.Children ? GetComponentsInChildren<Collider>() : FindObjectsOfType<Collider>())
            {
                if (!c.isTrigger)
                {
                    sources.Add(c);
                }
            }
        }
    }
}
