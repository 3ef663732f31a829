// Stand-in for UnityEngine's Physics and RaycastHit (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class Physics
    {
        private const int DefaultRaycastLayers = ~(1 << 2);

        // A touching pair: a is the collider with the lower instance id.
        private class Pair
        {
            public Collider a;
            public Collider b;
            public bool trigger;
            public bool fresh;
            public Collision ca = new Collision();
            public Collision cb = new Collision();
        }

        // A collider's world shape for this step.
        private class Shape
        {
            public Collider col;
            public Rigidbody body;
            public List<Box> boxes = new List<Box>();
            public List<Bounds> around;
            public Bounds all;
            public Vector3 center;
            public float radius;
        }

        // Shapes this near meet, as within the engine's default contact offset.
        private const float Offset = 0.01f;

        private static Dictionary<long, Pair> pairs = new Dictionary<long, Pair>();

        // One fixed step: bodies move by their velocity (and stop at what they sink into), then overlapping pairs
        // (one side with a Rigidbody) get the trigger or collision messages.
        internal static void Step(float dt)
        {
            List<Rigidbody> moved = new List<Rigidbody>();
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.Move(dt))
                {
                    moved.Add(rb);
                }
            }
            // Pairs need a side with a Rigidbody ("moving" here); still pairs are skipped.
            List<Shape> moving = new List<Shape>();
            List<Shape> still = new List<Shape>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Shape sh = GetShape(c);
                (sh.body != null ? moving : still).Add(sh);
            }
            List<Shape> all = new List<Shape>(moving);
            all.AddRange(still);
            foreach (Rigidbody rb in moved)
            {
                Push(rb, all, dt);
            }
            Dictionary<long, Pair> now = new Dictionary<long, Pair>();
            for (int i = 0; i < moving.Count; i++)
            {
                Shape s = moving[i];
                for (int j = i + 1; j < all.Count; j++)
                {
                    Shape t = all[j];
                    Vector3 n;
                    Vector3 point;
                    if (!Overlap(s, t, out n, out point))
                    {
                        continue;
                    }
                    if ((s.body != null && s.body == t.body) || s.col.gameObject == t.col.gameObject)
                    {
                        continue;
                    }
                    bool first = s.col.GetInstanceID() < t.col.GetInstanceID();
                    Shape a = first ? s : t;
                    Shape b = first ? t : s;
                    long key = Key(a.col, b.col);
                    Pair p;
                    if (!pairs.TryGetValue(key, out p))
                    {
                        p = new Pair { a = a.col, b = b.col, trigger = a.col.isTrigger || b.col.isTrigger, fresh = true };
                    }
                    else
                    {
                        p.fresh = false;
                        pairs.Remove(key);
                    }
                    now[key] = p;
                    SetContact(p.ca, b, point, first ? n : -n);
                    SetContact(p.cb, a, point, first ? -n : n);
                }
            }
            Dictionary<long, Pair> exited = pairs;
            pairs = now;
            foreach (Pair p in new List<Pair>(now.Values))
            {
                Send(p, p.fresh ? "Enter" : "Stay");
            }
            foreach (Pair p in exited.Values)
            {
                Send(p, "Exit");
            }
        }

        // The collision response: a moving body's solid boxes are pushed out of the solid boxes they sink into,
        // each along the side where it sinks least, never along a frozen axis nor downward; the body then stops
        // moving into that side, and standing on a box, the floor's friction slows it.
        private static void Push(Rigidbody rb, List<Shape> all, float dt)
        {
            bool stands = false;
            List<Shape> own = all.FindAll(s => s.body == rb);
            foreach (Shape s in own.FindAll(s => !s.col.isTrigger))
            {
                foreach (Shape t in all)
                {
                    if (t.body == rb || t.col.isTrigger || !Touch(s.all, t.all))
                    {
                        continue;
                    }
                    for (int i = 0; i < s.boxes.Count; i++)
                    {
                        for (int j = 0; j < t.boxes.Count; j++)
                        {
                            Vector3 n;
                            float depth;
                            if (!Meet(s, i, t, j, out n, out depth) || depth <= 0 || n.y < -0.5f)
                            {
                                continue;
                            }
                            Vector3 push = rb.Free(n * depth);
                            if (push.sqrMagnitude < 1e-8f)
                            {
                                continue;
                            }
                            stands |= n.y > 0.5f;
                            float into = Vector3.Dot(rb.velocity, n);
                            // Push only removes the velocity into the surface and reads no
                            // material bounciness, where Unity would send a body back off a bouncy
                            // PhysicMaterial.
                            rb.velocity -= into < 0 ? n * into : Vector3.zero;
                            rb.transform.position += push;
                            foreach (Shape o in own)
                            {
                                o.center += push;
                                o.all = new Bounds(o.all.center + push, o.all.size);
                                for (int k = 0; k < o.boxes.Count; k++)
                                {
                                    Box moved = o.boxes[k];
                                    moved.center += push;
                                    o.boxes[k] = moved;
                                    o.around[k] = moved.Around();
                                }
                            }
                        }
                    }
                }
            }
            if (stands)
            {
                Vector3 flat = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                // Friction here is a fixed 0.6 times 9.81 of speed lost per second of standing,
                // taken from no physic material, unlike Unity, which takes friction from the
                // colliders' materials.
                rb.velocity = flat.normalized * Mathf.Max(0, flat.magnitude - 0.6f * 9.81f * dt);
            }
        }

        private static Shape GetShape(Collider c)
        {
            Shape s = new Shape { col = c, body = c.attachedRigidbody };
            s.radius = c.WorldSphere(out s.center);
            c.WorldBoxes(s.boxes);
            s.around = s.boxes.ConvertAll(b => b.Around());
            s.all = s.boxes.Count == 0 ? new Bounds(c.transform.position, Vector3.zero) : Union(s.around);
            return s;
        }

        private static long Key(Collider a, Collider b)
        {
            return ((long)a.GetInstanceID() << 32) ^ (uint)b.GetInstanceID();
        }

        // Tells a side about the other: the normal points from the other toward it.
        private static void SetContact(Collision c, Shape other, Vector3 point, Vector3 normal)
        {
            // Each side gets exactly one contact point, while Unity may report several for one
            // collision.
            c.collider = other.col;
            c.body = other.body;
            c.contacts[0].point = point;
            c.contacts[0].normal = normal;
        }

        private static void Send(Pair p, string when)
        {
            string name = (p.trigger ? "OnTrigger" : "OnCollision") + when;
            SendTo(p.a, p.ca, p.b, name, p.trigger);
            SendTo(p.b, p.cb, p.a, name, p.trigger);
        }

        private static void SendTo(Collider self, Collision c, Collider other, string name, bool trigger)
        {
            if (self == null)
            {
                return;
            }
            object arg = trigger ? (object)other : c;
            GameObject go = self.gameObject;
            go.SendMessage(name, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != go)
            {
                body.gameObject.SendMessage(name, arg);
            }
        }

        // Whether two shapes meet; n points from t toward s, and the point is on t, nearest s.
        private static bool Overlap(Shape s, Shape t, out Vector3 n, out Vector3 point)
        {
            n = point = Vector3.zero;
            if (!Touch(s.all, t.all))
            {
                return false;
            }
            for (int i = 0; i < s.boxes.Count; i++)
            {
                for (int j = 0; j < t.boxes.Count; j++)
                {
                    float depth;
                    if (Meet(s, i, t, j, out n, out depth))
                    {
                        point = t.boxes[j].Nearest(s.boxes[i].center);
                        return true;
                    }
                }
            }
            return false;
        }

        // Whether box i of s meets box j of t (a sphere's box stands for its sphere); n points from t toward s,
        // and s leaves t by moving depth along n.
        private static bool Meet(Shape s, int i, Shape t, int j, out Vector3 n, out float depth)
        {
            n = Vector3.up;
            depth = 0;
            if (!Touch(s.around[i], t.around[j]))
            {
                return false;
            }
            if (s.radius < 0 && t.radius < 0)
            {
                return MeetBoxes(s.boxes[i], t.boxes[j], ref n, ref depth);
            }
            // From the sphere's centre to the other's nearest point (or centre); flipped when t is the sphere.
            Shape sphere = s.radius >= 0 ? s : t;
            Shape other = s.radius >= 0 ? t : s;
            Box box = s.radius >= 0 ? t.boxes[j] : s.boxes[i];
            Vector3 near = other.radius >= 0 ? other.center : box.Nearest(sphere.center);
            Vector3 d = sphere.center - near;
            float r = sphere.radius + Mathf.Max(0, other.radius);
            n = d.sqrMagnitude > 0 ? d.normalized : (sphere.center - box.center).normalized;
            n = sphere == s ? n : -n;
            depth = r - d.magnitude;
            return depth >= -Offset;
        }

        // Separating axes: the boxes meet unless their shadows part on a side of either, or on a cross of two
        // sides; the axis where they overlap least gives the way out.
        private static bool MeetBoxes(Box a, Box b, ref Vector3 n, ref float depth)
        {
            depth = float.MaxValue;
            Vector3 d = a.center - b.center;
            for (int k = 0; k < 15; k++)
            {
                Vector3 axis = k < 3 ? a.Side(k).normalized : k < 6 ? b.Side(k - 3).normalized
                    : Vector3.Cross(a.Side((k - 6) / 3).normalized, b.Side((k - 6) % 3).normalized);
                if (axis.sqrMagnitude < 1e-6f)
                {
                    continue;
                }
                axis = axis.normalized;
                float along = Vector3.Dot(d, axis);
                float overlap = a.Reach(axis) + b.Reach(axis) - Mathf.Abs(along);
                if (overlap < -Offset)
                {
                    return false;
                }
                if (overlap < depth)
                {
                    depth = overlap;
                    n = along < 0 ? -axis : axis;
                }
            }
            return true;
        }

        private static bool Touch(Bounds a, Bounds b)
        {
            Vector3 min = Max(a.min, b.min);
            Vector3 max = Min(a.max, b.max);
            return min.x <= max.x + Offset && min.y <= max.y + Offset && min.z <= max.z + Offset;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        // The nearest hit along the ray; a ray starting inside a shape does not hit it.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit h in RaycastAll(ray, maxDistance, layerMask))
            {
                if (!found || h.distance < hitInfo.distance)
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Shape s = GetShape(c);
                RaycastHit best = new RaycastHit { distance = float.MaxValue };
                if (s.radius >= 0)
                {
                    RaySphere(ray, s, ref best);
                }
                else
                {
                    foreach (Box b in s.boxes)
                    {
                        RayBox(ray, b, ref best);
                    }
                }
                if (best.distance <= maxDistance)
                {
                    best.collider = c;
                    hits.Add(best);
                }
            }
            return hits.ToArray();
        }

        private static void RayBox(Ray ray, Box b, ref RaycastHit best)
        {
            Vector3 o = ray.origin - b.center;
            float enter = float.MinValue;
            float exit = float.MaxValue;
            Vector3 n = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                Vector3 u = b.Side(i).normalized;
                float e = b.Side(i).magnitude;
                float oi = Vector3.Dot(o, u);
                float di = Vector3.Dot(ray.direction, u);
                if (di == 0)
                {
                    if (oi < -e || oi > e)
                    {
                        return;
                    }
                    continue;
                }
                float t1 = (-e - oi) / di;
                float t2 = (e - oi) / di;
                if (Mathf.Min(t1, t2) > enter)
                {
                    enter = Mathf.Min(t1, t2);
                    n = di > 0 ? -u : u;
                }
                exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            }
            if (n == Vector3.zero || enter < 0 || enter > exit || enter >= best.distance)
            {
                return;
            }
            best.distance = enter;
            best.point = ray.origin + ray.direction * enter;
            best.normal = n;
        }

        private static void RaySphere(Ray ray, Shape s, ref RaycastHit best)
        {
            Vector3 oc = ray.origin - s.center;
            float b = Vector3.Dot(oc, ray.direction);
            float c = oc.sqrMagnitude - s.radius * s.radius;
            float disc = b * b - c;
            if (c < 0 || b > 0 || disc < 0)
            {
                return;
            }
            float t = -b - Mathf.Sqrt(disc);
            best.distance = t;
            best.point = ray.origin + ray.direction * t;
            best.normal = (best.point - s.center) * (1 / s.radius);
        }

        internal static Vector3 Min(Vector3 a, Vector3 b)
        {
            return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
        }

        internal static Vector3 Max(Vector3 a, Vector3 b)
        {
            return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
        }

        internal static Bounds MinMax(Vector3 min, Vector3 max)
        {
            return new Bounds((min + max) * 0.5f, max - min);
        }

        internal static Bounds Union(List<Bounds> boxes)
        {
            Vector3 min = boxes[0].min;
            Vector3 max = boxes[0].max;
            foreach (Bounds b in boxes)
            {
                min = Min(min, b.min);
                max = Max(max, b.max);
            }
            return MinMax(min, max);
        }
    }
}
