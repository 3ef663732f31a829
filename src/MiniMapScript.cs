using UnityEngine;

public class MiniMapScript : MonoBehaviour
{
    //玩家位置
    Transform player;

    void Awake()
    {
        player = transform.parent;
    }
    // Start is called before the first frame update
    void Start()
    {

    }
    void LateUpdate()
    {
        transform.rotation = Quaternion.Euler(90, 0, 0);
    }
}
