/*
 * Enemy weapon that applies its owner's attack to what it touches and tracks its own durability.
 * TrigerTarget picks behaviour from weaponType: most types damage the target through PlayerCon
 * when present, otherwise through PlayerController and PlayerState, and some add an effect on the
 * enemy. MinDurable lowers durability, shows it on the enemy's armor sub-bar, spawns floating
 * armor-damage text and destroys the weapon at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwordClass : MonoBehaviour
{
    public string TarTag = "Player";
    /// <summary>
    /// Must be set before any hit, since both methods read the owning enemy from it.
    /// </summary>
    public EnemyClass enemyClass { get; set; }
    public WeaponType weaponType = WeaponType.BreakoutSword;
    public int MaxVal;
    public int Value;
    public WorldTxtDatas _WTDatas;

    public virtual void TrigerTarget(GameObject tar, string tag)
    {
        // Every exception is swallowed, so a missing component or enemyClass silently ends the
        // case; e.g. a target with neither PlayerCon nor PlayerController skips HitWall and
        // BouncePower.
        try
        {
            PlayerCon playerCon = tar.GetComponent<PlayerCon>();
            PlayerController playerController = tar.GetComponent<PlayerController>();
            PlayerState playerState = tar.GetComponent<PlayerState>();
            switch (weaponType)
            {
                case WeaponType.BreakoutSword:
                case WeaponType.ConBreakoutSword:
                    if (playerCon == null)
                    {
                        // Mathf.RoundToInt rounds halves to even, so an ATK of 2.5 deals 2 and 3.5
                        // deals 4.
                        playerController.ToBeAttack(Mathf.RoundToInt(enemyClass.ATK), true);
                        playerState.AddStruck(transform);
                        // Records the attacking enemy's configured name on the GameManager, looked
                        // up by its basic data ID.
                        UnitySingleton<GameManager>.Instance.Enemyhit = Singleton<CfgController>.Instance.dicEnemy[enemyClass.basicData.ID].Name;
                    }
                    else
                    {
                        playerCon.Hit(Mathf.RoundToInt(enemyClass.ATK), transform, AttackType.Sword, Color.white, Color.red);
                    }
                    // Both breakout swords also call HitWall and BouncePower with the target's
                    // transform and 2.
                    enemyClass.HitWall();
                    enemyClass.BouncePower(tar.transform, 2);
                    break;
                case WeaponType.StingSword:
                    if (playerCon == null)
                    {
                        playerController.ToBeAttack(Mathf.RoundToInt(enemyClass.ATK), true);
                        playerState.AddStruck(transform);
                    }
                    else
                    {
                        playerCon.Hit(Mathf.RoundToInt(enemyClass.ATK), transform, AttackType.Sword, Color.white, Color.red);
                    }
                    break;
                case WeaponType.MeleeSword:
                    if (playerCon == null)
                    {
                        playerController.ToBeAttack(Mathf.RoundToInt(enemyClass.ATK), true);
                        playerState.AddStruck(transform);
                    }
                    else
                    {
                        playerCon.Hit(Mathf.RoundToInt(enemyClass.ATK), transform, AttackType.Sword, Color.white, Color.red);
                    }
                    break;
                case WeaponType.JumpSword:
                    if (playerCon == null)
                    {
                        playerController.ToBeAttack(Mathf.RoundToInt(enemyClass.ATK), true);
                        playerState.AddStruck(transform);
                    }
                    else
                    {
                        playerCon.Hit(Mathf.RoundToInt(enemyClass.ATK), transform, AttackType.Sword, Color.white, Color.red);
                    }
                    // Only this type calls CloseJumping on the enemy after dealing damage.
                    enemyClass.CloseJumping();
                    break;
                case WeaponType.RotaToRotaSword:
                    if (playerCon == null)
                    {
                        playerController.ToBeAttack(Mathf.RoundToInt(enemyClass.ATK), true);
                        playerState.AddStruck(transform);
                    }
                    else
                    {
                        playerCon.Hit(Mathf.RoundToInt(enemyClass.ATK), transform, AttackType.Sword, Color.white, Color.red);
                    }
                    break;
                case WeaponType.LoockSword:
                    // LoockSword and BigShieldSword deal no damage in any case.
                    if (playerCon == null)
                    { }
                    else
                    {
                        return;
                    }
                    break;
                case WeaponType.BigShieldSword:
                    break;
                default:
                    Debug.Log("暂不支持该武器");
                    break;
            }
        }
        catch (System.Exception)
        {
        }
    }

    public void MinDurable(int atk)
    {
        // Durability never drops below zero, e.g. 5 minus 8 gives 0.
        Value = Mathf.Max(Value - atk, 0);
        SliderCon slider = enemyClass.MyHPslider;
        // The armor bar is shown on the first armor hit and given MaxVal as its maximum.
        if (!slider.Armor.activeSelf)
        {
            slider.Armor.SetActive(true);
            slider.Armor.GetComponentInChildren<Slider>().maxValue = MaxVal;
        }
        // Reaching 0 here fires SliderCon's armor listener, which plays the armor animation and
        // hides the bar 1.2 s later.
        slider.Armor.GetComponentInChildren<Slider>().value = Value;
        _WTDatas.Fontsize = 53;
        _WTDatas._Contents = atk.ToString() + "<size=24>装甲伤害</size>";
        _WTDatas._TxtColor = new Color(0, 0.5f, 1);
        _WTDatas._OutColor = new Color(1, 1, 1, 0.5f);
        Singleton<GlobalDatas>.Instance.InsWorldTxtUP_Fun(_WTDatas, transform.position);
        if (Value <= 0)
        {
            // Destroyed after the text is spawned, so the final hit still shows its number.
            Destroy(gameObject);
        }
    }
}
