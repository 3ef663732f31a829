/*
 * Implements an obstacle with 300 hp; canPenetrate decides in Start whether its box collider is a
 * trigger, and ToBeAttack subtracts damage, shakes it briefly and destroys it at zero or below.
 */
using UnityEngine;
using DG.Tweening;
public class ObstacleScript : MonoBehaviour
{
    //该障碍物是否能穿透
    public bool canPenetrate = true;
    //血量
    private int hp = 300;
    void Start()
    {
        GetComponent<BoxCollider>().isTrigger = canPenetrate;
    }

    private void OnCollisionEnter(Collision other)
    {
    }
    private void OnTriggerEnter(Collider other)
    {
    }
    public void ToBeAttack(int value)
    {
        hp -= value;
        transform.DOShakePosition(0.1f, 0.3f, 10,90,false,true);
        if (hp<=0)
        {
            Destroy(this.gameObject);
        }
    }
}
