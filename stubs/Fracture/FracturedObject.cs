// Stand-in for the fracture asset's FracturedObject (the asset is not available here): one chunk of a broken object.
using UnityEngine;

public class FracturedObject : MonoBehaviour
{
    // Pushes this chunk's Rigidbody away from position with the given force.
    public void Explode(Vector3 position, float force)
    {
        GetComponent<Rigidbody>().AddForce((transform.position - position).normalized * force, ForceMode.Force);
    }
}
