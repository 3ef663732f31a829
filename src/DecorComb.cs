/*
 * Replaces its children with one convex trigger MeshCollider built by GlobalDatas.MeshComb_Fun and
 * adds a gravity-free Rigidbody. It then deactivates itself and reactivates after 0.01 s. When
 * DecorComb objects overlap, they nudge themselves apart at random.
 */
using UnityEngine;

public class DecorComb : MonoBehaviour
{
    private bool _IsComb = false;
    private void Start()
    {
        MeshCombineFun(transform);
        _IsComb = true;
        this.gameObject.SetActive(false);
        // Trigger events need a Rigidbody on one side; gravity is off so the object stays where it
        // is.
        gameObject.AddComponent<Rigidbody>().useGravity = false;
        Invoke("ComBack", 0.01f);
    }
    private void ComBack()
    {
        this.gameObject.SetActive(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (_IsComb)
        {
            if (other.GetComponent<DecorComb>() != null)
            {
                Vector3 vec3;
                // Each contact shifts this object by up to 1 unit on every axis.
                vec3.x = transform.position.x + Random.Range(-1f, 1f);
                vec3.y = transform.position.y + Random.Range(-1f, 1f);
                vec3.z = transform.position.z + Random.Range(-1f, 1f);
                transform.position = vec3;
            }
        }
    }


    public void MeshCombineFun(Transform tran)
    {
        var mesh = Singleton<GlobalDatas>.Instance.MeshComb_Fun(tran);

        if (tran.GetComponent<MeshCollider>() == null)
        {
            tran.gameObject.AddComponent<MeshCollider>().sharedMesh = mesh;
        }
        else
        {
            tran.GetComponent<MeshCollider>().sharedMesh = mesh;
        }

        // Unity only allows a MeshCollider to be a trigger when it is convex.
        tran.GetComponent<MeshCollider>().convex = true;
        tran.GetComponent<MeshCollider>().isTrigger = true;


        for (int i = 0; i < tran.childCount; i++)
        {
            Destroy(tran.GetChild(i).gameObject);
        }
    }


}
