/*
 * Ground piece that, on contact with the player's collider, asks the level manager to show the
 * enemies of the platform named by its parent object.
 */
using UnityEngine;

public class PanelGround : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Player")
        {
            UnitySingleton<LevelManager>.Instance.ShowThisPlaneEnemy(transform.parent.name);
        }
    }
    /// <summary>
    /// Multiplies the mesh bounds by the world scale per axis, e.g. bounds (1, 0.2, 1) at
    /// lossyScale (10, 1, 10) gives (10, 0.2, 10); a missing mesh yields zero.
    /// </summary>
    Vector3 GetObjectSize()
    {
        Vector3 ObjectSize = Vector3.zero;
        // 获取模型的 mesh
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        // 判定模型的 mesh 为空，则返回零向量
        if (mesh == null)
        {
            return ObjectSize;
        }
        // 获取 size
        Vector3 size = mesh.bounds.size;
        Vector3 tmpLossyScale = transform.lossyScale;
        ObjectSize = new Vector3(size.x * tmpLossyScale.x, size.y * tmpLossyScale.y, size.z * tmpLossyScale.z);
        return ObjectSize;
    }
}
