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
            public List<Bounds> boxes = new List<Bounds>();
            public Bounds all;
            public Vector3 center;
            public float radius;
        }

        private static Dictionary<long, Pair> pairs = new Dictionary<long, Pair>();

        // One fixed step: bodies move by their velocity (falling ones land), then overlapping pairs (one
        // side with a Rigidbody or a trigger) get the trigger or collision messages.
        internal static void Step(float dt)
        {
            List<Rigidbody> falling = new List<Rigidbody>();
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.Move(dt))
                {
                    falling.Add(rb);
                }
            }
            // Pairs need a side with a Rigidbody or a trigger ("moving" here); still pairs are skipped.
            List<Shape> moving = new List<Shape>();
            List<Shape> still = new List<Shape>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Shape sh = GetShape(c);
                (sh.body != null || c.isTrigger ? moving : still).Add(sh);
            }
            foreach (Rigidbody rb in falling)
            {
                Land(rb, moving, still, dt);
            }
            Dictionary<long, Pair> now = new Dictionary<long, Pair>();
            for (int i = 0; i < moving.Count; i++)
            {
                Shape s = moving[i];
                for (int j = i + 1; j < moving.Count + still.Count; j++)
                {
                    Shape t = j < moving.Count ? moving[j] : still[j - moving.Count];
                    Bounds hit;
                    if (!Overlap(s, t, out hit))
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
                    SetContact(p.ca, b, hit, a);
                    SetContact(p.cb, a, hit, b);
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

        // The only collision response, for bodies under gravity: where a solid box of the body meets another
        // solid box, it is pushed back out along the thinnest side of their overlap and stops in that direction;
        // met from above, it stands on the box and the floor's friction slows it.
        private static void Land(Rigidbody rb, List<Shape> moving, List<Shape> still, float dt)
        {
            Vector3 push = Vector3.zero;
            List<Shape> own = moving.FindAll(s => s.body == rb);
            foreach (Shape s in own.FindAll(s => !s.col.isTrigger))
            {
                for (int j = 0; j < moving.Count + still.Count; j++)
                {
                    Shape t = j < moving.Count ? moving[j] : still[j - moving.Count];
                    if (t.body == rb || t.col.isTrigger || !Touch(s.all, t.all))
                    {
                        continue;
                    }
                    foreach (Bounds a in s.boxes)
                    {
                        foreach (Bounds b in t.boxes)
                        {
                            Vector3 size = Min(a.max, b.max) - Max(a.min, b.min);
                            if (!Touch(a, b))
                            {
                                continue;
                            }
                            if (size.y <= size.x && size.y <= size.z)
                            {
                                push.y = a.center.y > b.center.y ? Mathf.Max(push.y, size.y) : push.y;
                            }
                            else if (size.x <= size.z)
                            {
                                push.x = Further(push.x, Back(rb.velocity.x, a.center.x - b.center.x) * size.x);
                            }
                            else
                            {
                                push.z = Further(push.z, Back(rb.velocity.z, a.center.z - b.center.z) * size.z);
                            }
                        }
                    }
                }
            }
            Vector3 v = rb.velocity;
            v.x = push.x == 0 ? v.x : 0;
            v.z = push.z == 0 ? v.z : 0;
            if (push.y > 0)
            {
                Vector3 flat = new Vector3(v.x, 0, v.z);
                v = flat.normalized * Mathf.Max(0, flat.magnitude - 0.6f * 9.81f * dt);
            }
            rb.velocity = v;
            if (push == Vector3.zero)
            {
                return;
            }
            rb.transform.position += push;
            foreach (Shape s in own)
            {
                s.center += push;
                s.all = new Bounds(s.all.center + push, s.all.size);
                for (int i = 0; i < s.boxes.Count; i++)
                {
                    s.boxes[i] = new Bounds(s.boxes[i].center + push, s.boxes[i].size);
                }
            }
        }

        // Back against the way the body moves, else away from the other box's centre.
        private static float Back(float velocity, float away)
        {
            return velocity != 0 ? (velocity > 0 ? -1 : 1) : away < 0 ? -1 : 1;
        }

        private static float Further(float a, float b)
        {
            return Mathf.Abs(b) > Mathf.Abs(a) ? b : a;
        }

        private static Shape GetShape(Collider c)
        {
            Shape s = new Shape { col = c, body = c.attachedRigidbody };
            s.radius = c.WorldSphere(out s.center);
            c.WorldBoxes(s.boxes);
            s.all = s.boxes.Count == 0 ? new Bounds(c.transform.position, Vector3.zero) : Union(s.boxes);
            return s;
        }

        private static long Key(Collider a, Collider b)
        {
            return ((long)a.GetInstanceID() << 32) ^ (uint)b.GetInstanceID();
        }

        // Tells the side "self" about the other side.
        private static void SetContact(Collision c, Shape other, Bounds hit, Shape self)
        {
            c.collider = other.col;
            c.body = other.body;
            Bounds o = other.all;
            Vector3 d = self.all.center - o.center;
            Vector3 n = Vector3.zero;
            Vector3 size = hit.size;
            if (size.x <= size.y && size.x <= size.z)
            {
                n.x = d.x < 0 ? -1 : 1;
            }
            else if (size.y <= size.z)
            {
                n.y = d.y < 0 ? -1 : 1;
            }
            else
            {
                n.z = d.z < 0 ? -1 : 1;
            }
            c.contacts[0].point = hit.center;
            c.contacts[0].normal = n;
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

        // Overlap of two shapes, and the box where their boxes meet.
        private static bool Overlap(Shape s, Shape t, out Bounds hit)
        {
            hit = new Bounds();
            if (!Touch(s.all, t.all))
            {
                return false;
            }
            foreach (Bounds a in s.boxes)
            {
                foreach (Bounds b in t.boxes)
                {
                    if (!Touch(a, b))
                    {
                        continue;
                    }
                    hit = MinMax(Max(a.min, b.min), Min(a.max, b.max));
                    if (s.radius >= 0 && !SphereTouches(s, b))
                    {
                        continue;
                    }
                    if (t.radius >= 0 && !SphereTouches(t, a))
                    {
                        continue;
                    }
                    return true;
                }
            }
            return false;
        }

        private static bool Touch(Bounds a, Bounds b)
        {
            Vector3 min = Max(a.min, b.min);
            Vector3 max = Min(a.max, b.max);
            return min.x <= max.x && min.y <= max.y && min.z <= max.z;
        }

        // Sphere against a box (a sphere's own box when the other is a sphere too).
        private static bool SphereTouches(Shape s, Bounds b)
        {
            Vector3 p = Max(b.min, Min(b.max, s.center));
            return (p - s.center).sqrMagnitude <= s.radius * s.radius;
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
                    foreach (Bounds b in s.boxes)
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

        private static void RayBox(Ray ray, Bounds b, ref RaycastHit best)
        {
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            Vector3 min = b.min;
            Vector3 max = b.max;
            float enter = float.MinValue;
            float exit = float.MaxValue;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (di == 0)
                {
                    if (oi < lo || oi > hi)
                    {
                        return;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di;
                float t2 = (hi - oi) / di;
                if (t1 > t2)
                {
                    float x = t1;
                    t1 = t2;
                    t2 = x;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    axis = i;
                }
                exit = Mathf.Min(exit, t2);
            }
            if (axis < 0 || enter < 0 || enter > exit || enter >= best.distance)
            {
                return;
            }
            Vector3 n = Vector3.zero;
            float s = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0 ? -1 : 1;
            if (axis == 0)
            {
                n.x = s;
            }
            else if (axis == 1)
            {
                n.y = s;
            }
            else
            {
                n.z = s;
            }
            best.distance = enter;
            best.point = o + d * enter;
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

        // The box around a local box after the matrix.
        internal static Bounds Transformed(Matrix4x4 m, Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f;
            Vector3 w = new Vector3(
                Mathf.Abs(m.m00) * e.x + Mathf.Abs(m.m01) * e.y + Mathf.Abs(m.m02) * e.z,
                Mathf.Abs(m.m10) * e.x + Mathf.Abs(m.m11) * e.y + Mathf.Abs(m.m12) * e.z,
                Mathf.Abs(m.m20) * e.x + Mathf.Abs(m.m21) * e.y + Mathf.Abs(m.m22) * e.z);
            return new Bounds(m.MultiplyPoint3x4(center), w * 2);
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
