/*
 * The light gun's strike, taken from the object pool at the sight bead. For 0.2 seconds after each
 * enable its trigger hurts every live enemy it touches once, with the shot's attack, critical or
 * instant-kill flag and element skill (0 none, 1 Burns, 2 Frozen, 3 Poison), and also hurts
 * obstacles and turrets; one second after the enable it goes back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlashAttackScript : MonoBehaviour
{
    public int Attack;
    public bool Crit;
    public bool Seckill;
    public int Skill;
    // 已经打过的目标
    List<GameObject> targetList = new List<GameObject>();
    private WorldTxtDatas wtd;

    private void Awake()
    {
        wtd._OutColor = Color.black;
        wtd._TxtColor = Color.red;
        wtd.Fontsize = 53;
    }

    private void OnEnable()
    {
        targetList.Clear();
        GetComponent<SphereCollider>().enabled = true;
        StartCoroutine("HideTrigger");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (targetList.Contains(other.gameObject))
        {
            return;
        }
        targetList.Add(other.gameObject);
        if (other.tag == "Enemy")
        {
            EnemyCon ec = other.GetComponent<EnemyCon>();
            //不打尸体
            if (ec.Status(EnemyStatus.DeadBody))
            {
                return;
            }
            if (Seckill)
            {
                ec.Hit(ec.HP, transform, AttackType.Gun, Color.red, Color.yellow);
            }
            else if (Crit)
            {
                wtd._Contents = Attack.ToString() + "<size=42>Critical</size>";
                ec.Hit(Attack, transform, wtd);
            }
            else
            {
                ec.Hit(Attack, transform, AttackType.Gun, Color.white, new Color(0, 0, 1, .5f));
            }
            switch (Skill)
            {
                case 1:
                    ec.AddExStatus(ExceptionStatus.Burns, 3, 1, 100);
                    break;
                case 2:
                    ec.AddExStatus(ExceptionStatus.Frozen, 1, 0, 0);
                    break;
                case 3:
                    ec.AddExStatus(ExceptionStatus.Poison, 3, 1, 100);
                    break;
            }
            SendMessageCenter.SendMessage(E_MessageType.BloodSuckingListener);
        }
        else if (other.GetComponent<ObstacleScript>() != null)
        {
            other.GetComponent<ObstacleScript>().ToBeAttack(Attack);
        }
        else if (other.GetComponent<AutoBarbetteScript>() != null)
        {
            other.GetComponent<AutoBarbetteScript>().Hp -= Attack;
        }
    }

    IEnumerator HideTrigger()
    {
        yield return new WaitForSeconds(0.2f);
        GetComponent<SphereCollider>().enabled = false;
        yield return new WaitForSeconds(0.8f);
        ObjectPool.instance.Return(gameObject);
    }
}
