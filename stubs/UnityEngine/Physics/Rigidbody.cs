// Stand-in for UnityEngine's Rigidbody (engine not available here).
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None,
        Interpolate,
        Extrapolate
    }

    // Moves by its velocity in Physics.Step, with gravity when useGravity (unless Y is frozen), and stops at the
    // solid shapes it moves into (see Physics.Push). Forces change the velocity at once; drag slows it after each step.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force * (Time.fixedDeltaTime / mass);
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force * (1 / mass);
                    break;
                default:
                    velocity += force;
                    break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.rotation * force, mode);
        }

        // Pushes away from the position, weaker with distance, nothing beyond the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (dist > explosionRadius || dist == 0)
            {
                return;
            }
            AddForce(d * (explosionForce * (1 - dist / explosionRadius) / dist));
        }

        // True when it moved this step.
        internal bool Move(float dt)
        {
            if (isKinematic)
            {
                return false;
            }
            if (useGravity && (constraints & RigidbodyConstraints.FreezePositionY) == 0)
            {
                velocity.y -= 9.81f * dt;
            }
            Vector3 v = Free(velocity * dt);
            if (v != Vector3.zero)
            {
                transform.position += v;
            }
            velocity *= Mathf.Clamp01(1 - drag * dt);
            return v != Vector3.zero;
        }

        // The move without its frozen axes.
        internal Vector3 Free(Vector3 v)
        {
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0)
            {
                v.x = 0;
            }
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0)
            {
                v.y = 0;
            }
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0)
            {
                v.z = 0;
            }
            return v;
        }
    }
}
