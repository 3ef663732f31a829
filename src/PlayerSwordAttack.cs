/*
 * Deals melee damage through a box trigger that is switched on for 0.2 seconds per swing. Attack
 * sets the bonus damage and weapon id and starts the swing coroutine. OnTriggerEnter applies the
 * weapon's configured attack plus that bonus to enemies, obstacles or AutoBarbetteScript objects
 * that touch the box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSwordAttack : MonoBehaviour
{
    private BoxCollider trigger;
    /// <summary>
    /// Enemies already hit in the current swing. The list is cleared at each swing, so an enemy
    /// takes damage at most once per swing; obstacles and AutoBarbetteScript objects are not
    /// tracked.
    /// </summary>
    private List<EnemyCon> enemyList = new List<EnemyCon>();
    private int addAtk;

    public string weaponId="2";

    private void Awake()
    {
        trigger = GetComponent<BoxCollider>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy"&&!enemyList.Contains(other.GetComponent<EnemyCon>()))
        {
            enemyList.Add(other.GetComponent<EnemyCon>());
            other.gameObject.GetComponent<EnemyCon>().Hit(Singleton<CfgController>.Instance.ReadWeaponCfg(weaponId).Attack + addAtk, transform, AttackType.Sword,Color.white,Color.red);
        }
        else if (other.GetComponent<ObstacleScript>() != null)
        {
            other.GetComponent<ObstacleScript>().ToBeAttack(Singleton<CfgController>.Instance.ReadWeaponCfg(weaponId).Attack + addAtk);
        }else if (other.GetComponent<AutoBarbetteScript>() != null)
            other.GetComponent<AutoBarbetteScript>().Hp -= Singleton<CfgController>.Instance.ReadWeaponCfg(weaponId).Attack + addAtk;

    }

    /// <summary>
    /// 启动攻击
    /// </summary>
    /// <param name="addAttack">附加攻击力</param>
    public void Attack(int addAttack = 0)
    {
        addAtk = addAttack;
        StartCoroutine("StartAttack");
    }

    /// <summary>
    /// 启动攻击
    /// </summary>
    /// <param name="addAttack">额外攻击力</param>
    /// <param name="doubleAtk">是否双倍攻击</param>
    public void Attack(int addAttack = 0, bool doubleAtk = false,string id="2")
    {
        weaponId = id;
        addAtk = addAttack;
        if (doubleAtk)
        {
            // A double attack adds the base attack again: base 10 with addAttack 3 gives 10 + 3 +
            // 10 = 23 per hit.
            addAtk+=Singleton<CfgController>.Instance.ReadWeaponCfg(weaponId).Attack;
        }
        StartCoroutine("StartAttack");
    }
    private IEnumerator StartAttack()
    {
        enemyList.Clear();
        trigger.enabled = true;
        yield return new WaitForSeconds(0.2f);
        trigger.enabled = false;
    }
}
