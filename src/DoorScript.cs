using UnityEngine;
using DG.Tweening;
public class DoorScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Open()
    {
        GetComponent<BoxCollider>().enabled = false;
        transform.DOLocalMoveY(-1,0.7f);
    }
    public void Close()
    {
        GetComponent<BoxCollider>().enabled = true;
        transform.DOLocalMoveY(0.650f,0.7f);
    }
}
