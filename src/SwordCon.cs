/*
 * Melee weapon behaviour on top of SwordClass. Start resets the floating text data and fills
 * durability when MaxVal is non-zero. A BigShieldSword keeps spinning about its local y axis.
 * Trigger hits are ignored once the owning enemy is a dead body. The shield loses durability equal
 * to weapon config "2" attack when struck by a collider named "SwordAttack". Colliders carrying
 * TarTag are passed to TrigerTarget.
 */
using UnityEngine;

public class SwordCon : SwordClass
{
    private void Start()
    {
        _WTDatas.Default();
        if (MaxVal != 0) { Value = MaxVal; MinDurable(0); }
    }
    private void FixedUpdate()
    {
        if (weaponType == WeaponType.BigShieldSword)
        {
            // Adds 3 degrees every fixed step, which is 150 degrees per second at Unity's default
            // 0.02 s step.
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + 3, transform.localEulerAngles.z);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // enemyClass is the owner assigned in ReSword; the check runs before both the durability
        // and the target branches.
        if (!enemyClass.Status(EnemyStatus.DeadBody))
        {
            if (other.gameObject.name == "SwordAttack"
                 && weaponType == WeaponType.BigShieldSword)
            {
                MinDurable(Singleton<CfgController>.Instance.ReadWeaponCfg("2").Attack);
            }

            if (other.CompareTag(TarTag))
            {
                TrigerTarget(other.gameObject, TarTag);
            }
        }
    }
}
