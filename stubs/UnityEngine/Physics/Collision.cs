// Stand-in for UnityEngine's Collision and ContactPoint (engine not available here).
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point;
        // Points from the other collider toward this one.
        public Vector3 normal;
    }

    // What one side of a touching pair is told about the other.
    public class Collision
    {
        public Collider collider;
        internal Rigidbody body;
        public ContactPoint[] contacts = new ContactPoint[1];

        public GameObject gameObject
        {
            get { return body != null ? body.gameObject : collider.gameObject; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public ContactPoint GetContact(int index)
        {
            return contacts[index];
        }
    }
}
