/*
 * Takes a buff area's config through SetData, parses its Mode string into an E_BuffArea, and
 * switches on that value to change whatever enters, stays in, or leaves the area. AreaCon forwards
 * Unity trigger callbacks to these handlers, choosing one by collider tag or layer, and discards
 * any exception they raise. SetData must run before any trigger fires; until then buffArea holds
 * the enum's default value. Only enemies and bullets are changed here: the player handlers and the
 * bullet stay handler do nothing.
 */
using BayatGames.SaveGameFree;
using System;
using UnityEngine;
public class AreaClass : MonoBehaviour
{

    /// <summary>
    /// 设置区域的数据
    /// </summary>
    public E_AreaCfg AreaData = new E_AreaCfg();
    /// <summary>
    /// Copies the three fields into this area's own AreaData instance instead of storing the
    /// argument itself.
    /// </summary>
    public void SetData(E_AreaCfg e_AreaCfg)
    {
        AreaData.ID = e_AreaCfg.ID;
        AreaData.Mode = e_AreaCfg.Mode;
        AreaData.Value = e_AreaCfg.Value;

        // Mode must be a member name of E_BuffArea, and the match is case-sensitive. Otherwise
        // Enum.Parse throws and buffArea keeps its previous value.
        buffArea = (E_BuffArea)Enum.Parse(typeof(E_BuffArea), AreaData.Mode);
    }

    /// <summary>
    /// Chosen by SetData; every Role, StadyRole and ExitRole switch reads it.
    /// </summary>
    E_BuffArea buffArea;
    /// <summary>
    /// Time (timeSinceLevelLoad) at which the next heal tick may happen. It is one field for the
    /// whole area, so any enemy entering reschedules the heals for every enemy inside.
    /// </summary>
    float timer = 1;
    /// <summary>
    /// 角色进入角色作用
    /// </summary>
    public virtual void Role(EnemyCon enemy)
    {
        switch (buffArea)
        {
            case E_BuffArea.Null:

                break;
            case E_BuffArea.AttackUP_Area:
                // Multiplies the current ATK and truncates the result: ATK 7 with Value 1.5 gives
                // 10.5, stored as 10. ExitRole later restores basicData.ATK instead of dividing
                // this back out.
                enemy.ATK = (int)(enemy.ATK * AreaData.Value);
                break;
            case E_BuffArea.SpeedUP_Area:
                enemy.Speed = (float)(enemy.Speed * AreaData.Value);
                enemy.Nav_Speed();
                break;
            case E_BuffArea.HPheal_Area:
                // Entering a heal area delays the first heal by a random 1 to 1.6 seconds.
                timer = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1, 1.6f);
                break;
            default:
                break;
        }
    }
    public virtual void Role(BulletCon bulletCon)
    {
        // Acts only when EnaTimer is no more than 0.01 s behind the current timeSinceLevelLoad.
        // Bullets whose EnaTimer is older are left unchanged.
        if (Time.timeSinceLevelLoad - bulletCon.EnaTimer <= 0.01f)
        {
            switch (buffArea)
            {
                case E_BuffArea.Null:
                    break;
                case E_BuffArea.AttackUP_Area:
                    // Recomputes ATK from the configured ATK for the bullet's ID, so repeated
                    // application does not compound: a base of 20 with Value 1.5 gives 30 every
                    // time.
                    bulletCon.EBullet.ATK = (int)(CfgController.Instance.ReadEBullet(bulletCon.EBullet.ID).ATK * AreaData.Value);
                    break;
                case E_BuffArea.SpeedUP_Area:
                    break;
                case E_BuffArea.HPheal_Area:
                    break;
                default:
                    break;
            }
        }
    }
    public virtual void Role(PlayerController playerController)
    {
        switch (buffArea)
        {
            case E_BuffArea.Null:
                break;
            case E_BuffArea.AttackUP_Area:
                break;
            case E_BuffArea.SpeedUP_Area:
                break;
            case E_BuffArea.HPheal_Area:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 角色停留的时候角色作用
    /// </summary>
    public virtual void StadyRole(EnemyCon enemyCon)
    {
        switch (buffArea)
        {
            case E_BuffArea.HPheal_Area:
                if (Time.timeSinceLevelLoad >= timer)
                {
                    // When the heal would exceed basicData.HP, HP is left as it is rather than
                    // capped. With max 100 and Value 10, HP 85 becomes 95, but HP 95 stays 95.
                    // Value is truncated to int before it is added.
                    enemyCon.HP = enemyCon.HP + (int)AreaData.Value > enemyCon.basicData.HP ? enemyCon.HP : enemyCon.HP + (int)AreaData.Value;
                    enemyCon.MyHPslider.ThisSlider.value = enemyCon.HP;
                    // Schedules the next tick another 1 to 1.6 seconds ahead.
                    timer = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1, 1.6f);
                }
                break;
        }
    }

    public virtual void StadyRole(BulletCon bulletCon)
    {
    }
    public virtual void StadyRole(PlayerController player)
    {
    }

    /// <summary>
    /// 角色出时角色作用
    /// </summary>
    public virtual void ExitRole(EnemyCon enemy)
    {
        switch (buffArea)
        {
            case E_BuffArea.Null:
                break;
            case E_BuffArea.AttackUP_Area:
                // Restores the base values from basicData, which discards any other change made to
                // ATK or Speed in the meantime.
                enemy.ATK = enemy.basicData.ATK;
                break;
            case E_BuffArea.SpeedUP_Area:
                enemy.Speed = enemy.basicData.Speed;
                enemy.Nav_Speed();
                break;
            case E_BuffArea.HPheal_Area:
                break;
            default:
                break;
        }
    }
    public virtual void ExitRole(PlayerController playerController)
    {
        switch (buffArea)
        {
            case E_BuffArea.Null:
                break;
            case E_BuffArea.AttackUP_Area:
                break;
            case E_BuffArea.SpeedUP_Area:
                break;
            case E_BuffArea.HPheal_Area:
                break;
            default:
                break;
        }
    }
}
public class AreaCon : AreaClass
{
    /// <summary>
    /// 进入
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        try
        {
            // Checks run in order: the Enemy tag, then physics layer 11, then the Player tag. A
            // collider matching more than one is handled only by the first. A missing component
            // causes an exception that the catch below discards silently.
            if (other.CompareTag("Enemy"))
                Role(other.GetComponent<EnemyCon>());
            else if (other.gameObject.layer == 11)
                Role(other.GetComponent<BulletCon>());
            else if (other.CompareTag("Player"))
                Role(other.GetComponent<PlayerController>());
        }
        catch (Exception e)
        {

        }
    }
    private void OnTriggerStay(Collider other)
    {
        try
        {
            if (other.CompareTag("Enemy"))
                StadyRole(other.GetComponent<EnemyCon>());
            else if (other.gameObject.layer == 11)
                StadyRole(other.GetComponent<BulletCon>());
            else if (other.CompareTag("Player"))
                StadyRole(other.GetComponent<PlayerController>());
        }
        catch (Exception e)
        {

        }
    }
    /// <summary>
    /// There is no layer-11 branch here, so bullets leaving the area get no exit handling.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        try
        {
            if (other.CompareTag("Enemy"))
                ExitRole(other.GetComponent<EnemyCon>());
            else if (other.CompareTag("Player"))
                ExitRole(other.GetComponent<PlayerController>());
        }
        catch (Exception e)
        {

        }
    }
}
