// Stand-in for UnityEngine's Collider kinds and PhysicMaterial (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    // A box that keeps its turn: its centre and its three half sides (a local box's half sides after a matrix).
    internal struct Box
    {
        public Vector3 center;
        public Vector3 x;
        public Vector3 y;
        public Vector3 z;

        public Box(Matrix4x4 m, Vector3 c, Vector3 size)
        {
            center = m.MultiplyPoint3x4(c);
            x = new Vector3(m.m00, m.m10, m.m20) * (size.x * 0.5f);
            y = new Vector3(m.m01, m.m11, m.m21) * (size.y * 0.5f);
            z = new Vector3(m.m02, m.m12, m.m22) * (size.z * 0.5f);
        }

        public Box Moved(Matrix4x4 m)
        {
            Matrix4x4 turn = m;
            turn.m03 = turn.m13 = turn.m23 = 0;
            return new Box { center = m.MultiplyPoint3x4(center), x = turn.MultiplyPoint3x4(x), y = turn.MultiplyPoint3x4(y), z = turn.MultiplyPoint3x4(z) };
        }

        public Vector3 Side(int i)
        {
            return i == 0 ? x : i == 1 ? y : z;
        }

        // Half the length of its shadow on a unit axis.
        public float Reach(Vector3 axis)
        {
            return Mathf.Abs(Vector3.Dot(x, axis)) + Mathf.Abs(Vector3.Dot(y, axis)) + Mathf.Abs(Vector3.Dot(z, axis));
        }

        public Bounds Around()
        {
            return new Bounds(center, new Vector3(Reach(Vector3.right), Reach(Vector3.up), Reach(Vector3.forward)) * 2);
        }

        // Its point nearest to p.
        public Vector3 Nearest(Vector3 p)
        {
            Vector3 q = center;
            for (int i = 0; i < 3; i++)
            {
                Vector3 u = Side(i).normalized;
                float e = Side(i).magnitude;
                q += u * Mathf.Clamp(Vector3.Dot(p - center, u), -e, e);
            }
            return q;
        }

        public static Bounds Around(List<Box> boxes)
        {
            List<Bounds> around = boxes.ConvertAll(b => b.Around());
            return Physics.Union(around);
        }
    }

    // Shapes are world boxes that keep their turn, or spheres.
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
                // The box is built whether or not the collider is enabled, unlike Unity, whose
                // bounds are empty for a disabled collider.
                List<Box> boxes = new List<Box>();
                WorldBoxes(boxes);
                return boxes.Count == 0 ? new Bounds(transform.position, Vector3.zero) : Box.Around(boxes);
            }
        }

        internal virtual void WorldBoxes(List<Box> boxes)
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

        internal override void WorldBoxes(List<Box> boxes)
        {
            boxes.Add(new Box(transform.localToWorldMatrix, center, size));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void WorldBoxes(List<Box> boxes)
        {
            Vector3 c;
            float r = WorldSphere(out c);
            boxes.Add(new Box(Matrix4x4.identity, c, new Vector3(r * 2, r * 2, r * 2)));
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

        internal override void WorldBoxes(List<Box> boxes)
        {
            float d = radius * 2;
            float h = Mathf.Max(height, d);
            Vector3 size = new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
            boxes.Add(new Box(transform.localToWorldMatrix, center, size));
        }
    }

    // Taken as the boxes of the mesh's parts (see Mesh.CombineMeshes).
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        internal override void WorldBoxes(List<Box> boxes)
        {
            if (sharedMesh == null)
            {
                return;
            }
            Matrix4x4 m = transform.localToWorldMatrix;
            foreach (Box b in sharedMesh.Boxes())
            {
                boxes.Add(b.Moved(m));
            }
        }
    }
}
