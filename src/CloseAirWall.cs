/*
 * When an object not tagged Bridges first hits a Bridges-tagged object with a different name, it
 * is moved under the object GlobalDatas.FindCreate returns for CloseAirwall_Door, which gets a
 * CloseWallComb if missing; it then loses its Rigidbody and is deactivated. Otherwise, hitting
 * WaterCube(Clone) destroys it.
 */
using UnityEngine;

public class CloseAirWall : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if(transform.tag != "Bridges" && collision.transform.tag == "Bridges")
        {
            if (collision.gameObject.name != gameObject.name)
            {
                gameObject.transform.parent =
                    Singleton<GlobalDatas>.Instance.FindCreate("CloseAirwall_Door").transform;
                if (gameObject.transform.parent.GetComponent<CloseWallComb>() == null)
                {
                    gameObject.transform.parent.gameObject.
                        AddComponent<CloseWallComb>();
                }
                Destroy(gameObject.GetComponent<Rigidbody>());
                gameObject.SetActive(false);
            }
        }
        else if (collision.gameObject.name == "WaterCube(Clone)")
        { Destroy(gameObject); }
    }
}
