// Stand-in for UnityEngine's Mesh, MeshFilter and CombineInstance (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    // No vertices: a mesh is its bounds, or the meshes combined into it (the colliders use them). A mesh with no
    // data, such as a blank mesh file, is the unit cube, the shape of the map's blocks.
    public class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        private List<Box> partBoxes;

        // Keeps the meshes' boxes, moved by their matrices; the bounds take them all in.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
        {
            partBoxes = new List<Box>();
            foreach (CombineInstance c in combine)
            {
                if (c.mesh == null)
                {
                    continue;
                }
                foreach (Box b in c.mesh.Boxes())
                {
                    partBoxes.Add(b.Moved(c.transform));
                }
            }
            bounds = partBoxes.Count == 0 ? new Bounds() : Box.Around(partBoxes);
        }

        // Local boxes of the combined meshes, or the bounds when nothing was combined.
        internal List<Box> Boxes()
        {
            return partBoxes ?? new List<Box> { new Box(Matrix4x4.identity, bounds.center, bounds.size) };
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }
}
