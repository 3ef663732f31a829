// Stand-in for UnityEngine.AI's NavMeshAgent (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    // Walks straight toward its destination on the ground plane (its own height), turning toward
    // where it goes, and stops where the ground (a Default-layer collider below) ends: its path is then
    // partial. Standing on a built NavMeshSurface, only what that surface collected is ground. As in Unity,
    // a new path is ready at the agent's next update, and turning the agent off drops its path.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120;

        [System.NonSerialized]
        private bool hasPath;
        [System.NonSerialized]
        private bool pathPending;
        [System.NonSerialized]
        private Vector3 target;
        [System.NonSerialized]
        private float remaining;
        [System.NonSerialized]
        private bool partial;

        // Without a path, where the agent stands.
        public Vector3 destination
        {
            get { return hasPath || pathPending ? target : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return remaining; }
        }

        public NavMeshPathStatus pathStatus
        {
            get { return partial ? NavMeshPathStatus.PathPartial : NavMeshPathStatus.PathComplete; }
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = new Vector3(target.x, transform.position.y, target.z);
            pathPending = true;
            return true;
        }

        protected internal override void EngineEnabled(bool on)
        {
            hasPath = false;
            pathPending = false;
            partial = false;
            remaining = 0;
        }

        protected internal override void EngineUpdate()
        {
            if (pathPending)
            {
                pathPending = false;
                hasPath = true;
                partial = false;
            }
            if (!hasPath)
            {
                return;
            }
            Vector3 pos = transform.position;
            Vector3 to = new Vector3(target.x - pos.x, 0, target.z - pos.z);
            float dist = to.magnitude;
            float step = speed * Time.deltaTime;
            if (dist > 0 && angularSpeed > 0)
            {
                Vector3 e = transform.eulerAngles;
                float want = System.MathF.Atan2(to.x, to.z) * 57.29578f;
                float turn = ((want - e.y) % 360 + 540) % 360 - 180;
                float most = angularSpeed * Time.deltaTime;
                e.y += Mathf.Clamp(turn, -most, most);
                transform.eulerAngles = e;
            }
            Vector3 next = step >= dist ? new Vector3(target.x, pos.y, target.z) : pos + to * (step / dist);
            List<Collider> here = Ground(pos);
            NavMeshSurface on = null;
            foreach (NavMeshSurface s in Object.FindObjectsOfType<NavMeshSurface>())
            {
                if (s.sources != null && here.Exists(s.sources.Contains))
                {
                    on = s;
                }
            }
            if (here.Count > 0 && !Ground(next).Exists(c => on == null || on.sources.Contains(c)))
            {
                remaining = 0;
                hasPath = false;
                partial = true;
                return;
            }
            transform.position = next;
            remaining = Mathf.Max(0, dist - step);
        }

        private static List<Collider> Ground(Vector3 at)
        {
            List<Collider> under = new List<Collider>();
            foreach (RaycastHit hit in Physics.RaycastAll(new Ray(at + Vector3.up, Vector3.down), 4, 1))
            {
                under.Add(hit.collider);
            }
            return under;
        }
    }
}
