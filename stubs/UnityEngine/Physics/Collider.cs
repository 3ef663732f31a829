// Stand-in for UnityEngine's Collider kinds and PhysicMaterial (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    // Shapes are world-space boxes (the box around the transformed local shape) or spheres.
    public class Collider : Behaviour
    {
        public bool isTrigger;

        [System.NonSerialized]
        private PhysicMaterial m_Material;

        // As in Unity, reading it gives this collider its own material.
        public PhysicMaterial material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new PhysicMaterial();
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public Bounds bounds
        {
            get
            {
                List<Bounds> boxes = new List<Bounds>();
                WorldBoxes(boxes);
                return boxes.Count == 0 ? new Bounds(transform.position, Vector3.zero) : Physics.Union(boxes);
            }
        }

        internal virtual void WorldBoxes(List<Bounds> boxes)
        {
        }

        // Radius of the world sphere, or -1 when the shape is boxes.
        internal virtual float WorldSphere(out Vector3 center)
        {
            center = Vector3.zero;
            return -1;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // A turned box is cut into slices of about 2 units along each turned axis, so that the boxes around them
        // keep close to its shape (a room turned 45 degrees must not reach into the rooms beside it).
        internal override void WorldBoxes(List<Bounds> boxes)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            int[] n = new int[3];
            for (int i = 0; i < 3; i++)
            {
                Vector3 axis = new Vector3(m[0, i], m[1, i], m[2, i]);
                float along = Mathf.Abs(size[i]) * axis.magnitude;
                bool turned = Mathf.Max(Mathf.Abs(axis.x), Mathf.Max(Mathf.Abs(axis.y), Mathf.Abs(axis.z))) < axis.magnitude * 0.999f;
                n[i] = turned ? Mathf.Min(4, Mathf.Max(1, (int)(along / 2 + 0.999f))) : 1;
            }
            Vector3 part = new Vector3(size.x / n[0], size.y / n[1], size.z / n[2]);
            for (int x = 0; x < n[0]; x++)
            {
                for (int y = 0; y < n[1]; y++)
                {
                    for (int z = 0; z < n[2]; z++)
                    {
                        Vector3 c = center - size * 0.5f + Vector3.Scale(part, new Vector3(x + 0.5f, y + 0.5f, z + 0.5f));
                        boxes.Add(Physics.Transformed(m, c, part));
                    }
                }
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void WorldBoxes(List<Bounds> boxes)
        {
            Vector3 c;
            float r = WorldSphere(out c);
            boxes.Add(new Bounds(c, new Vector3(r * 2, r * 2, r * 2)));
        }

        internal override float WorldSphere(out Vector3 c)
        {
            c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }

    // Taken as the box around the capsule.
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public int direction = 1;

        internal override void WorldBoxes(List<Bounds> boxes)
        {
            float d = radius * 2;
            float h = Mathf.Max(height, d);
            Vector3 size = new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
            boxes.Add(Physics.Transformed(transform.localToWorldMatrix, center, size));
        }
    }

    // Taken as the boxes of the mesh's parts (see Mesh.CombineMeshes).
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        internal override void WorldBoxes(List<Bounds> boxes)
        {
            if (sharedMesh == null)
            {
                return;
            }
            Matrix4x4 m = transform.localToWorldMatrix;
            foreach (Bounds b in sharedMesh.Boxes())
            {
                boxes.Add(Physics.Transformed(m, b.center, b.size));
            }
        }
    }
}
