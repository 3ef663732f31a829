/*
 * Holds one enemy's current abnormal status (slow, poison, burns or frozen) with its timers.
 * EnemyExStatus advances the status by one Time.fixedDeltaTime per call, so it belongs in a
 * fixed-rate update. A thisTimer at or below zero marks a status that was just set: the first call
 * applies the effect, and later calls add time until EndTimer is reached. At that point the effect
 * is undone, the child object named "<status>(Clone)" is returned to ObjectPool, and the status
 * goes back to Null. The method returns false only while frozen and not yet thawed.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 异常状态
/// </summary>
public class EnemyException
{
    public ExceptionStatus exceptionStatus;//状态种类
    public float odds;//概率
    public int ATK;//攻击伤害（毒、烧）
    public float thisTimer;//当前计时
    /// <summary> 原攻击时长 </summary>
    public float oAtkTimer;
    /// <summary>
    /// Threshold for the next damage tick. It is reset to oAtkTimer on the first step and raised by
    /// oAtkTimer after every tick.
    /// </summary>
    private float AtkTimer;//攻击时长（毒、烧）
    public float EndTimer;//结束时长
    public GameObject IceObj;//冰状态下的冰块
    #region 异常状态结束函数
    /// <summary>
    /// 异常状态结束函数
    /// </summary>
    public bool EnemyExStatus(EnemyCon enemyCon)
    {
        switch (exceptionStatus)
        {
            case ExceptionStatus.Null:                
                return true;                
            case ExceptionStatus.Slow:
                // First step: speed is halved, and thisTimer is set to one step so later calls
                // take the else branch.
                if (thisTimer <= 0)
                {
                    enemyCon.Speed = enemyCon.basicData.Speed / 2;
                    enemyCon.Nav_Speed();
                    thisTimer = 0;
                    thisTimer += Time.fixedDeltaTime;
                }
                else
                {
                    thisTimer += Time.fixedDeltaTime;
                    if (thisTimer >= EndTimer)
                    {
                        thisTimer = 0;
                        // If the effect child is missing, Find returns null and .gameObject
                        // throws. The empty catch swallows that, so speed and status are still
                        // restored.
                        try
                        {
                            GameObject Obj = enemyCon.transform.Find(exceptionStatus.ToString() + "(Clone)").gameObject;
                            Obj.transform.parent = null;
                            ObjectPool.instance.Return(Obj);
                        }
                        catch (System.Exception) { }
                        enemyCon.Speed = enemyCon.basicData.Speed;
                        enemyCon.Nav_Speed();
                        exceptionStatus = ExceptionStatus.Null;
                    }
                }
                return true;                
            case ExceptionStatus.Poison:
            case ExceptionStatus.Burns:
                if (thisTimer <= 0)
                {
                    thisTimer = 0;
                    thisTimer += Time.fixedDeltaTime;
                    AtkTimer = oAtkTimer;
                }
                else
                {
                    thisTimer += Time.fixedDeltaTime;
                    // Example with oAtkTimer 1 and EndTimer 2.5: ticks fall at thisTimer 1, 2 and
                    // 3. The end check runs only inside a tick, so the status ends at 3 after
                    // three damage ticks.
                    if (thisTimer >= AtkTimer)
                    {
                        // Poison and burns differ only in the colours of the floating damage
                        // number; both deal ATK through MinHP with no attacker.
                        if (exceptionStatus == ExceptionStatus.Poison)
                        {
                            enemyCon._WTDatas._Contents = ATK.ToString();
                            enemyCon._WTDatas.Fontsize = 53;
                            enemyCon._WTDatas._TxtColor = new Color(0, 1, 0.3f);
                            enemyCon._WTDatas._OutColor = new Color(0.4f, 0.2f, 0.5f);
                            enemyCon.MinHP(ATK, null, enemyCon._WTDatas);
                        }
                        else
                        {
                            enemyCon._WTDatas._Contents = ATK.ToString();
                            enemyCon._WTDatas.Fontsize = 53;
                            enemyCon._WTDatas._TxtColor = new Color(1, 0, 0);
                            enemyCon._WTDatas._OutColor = new Color(1, 0.5f, 0.2f);
                            enemyCon.MinHP(ATK, null, enemyCon._WTDatas);
                        }
                        AtkTimer += oAtkTimer;
                        if (thisTimer >= EndTimer)
                        {
                            thisTimer = 0;
                            try
                            {
                                GameObject Obj = enemyCon.transform.Find(exceptionStatus.ToString() + "(Clone)").gameObject;
                                Obj.transform.parent = null;
                                ObjectPool.instance.Return(Obj);
                            }
                            catch (System.Exception) { }
                            exceptionStatus = ExceptionStatus.Null;
                        }
                    }
                }
                return true;                
            case ExceptionStatus.Frozen:
                if (thisTimer <= 0)
                {
                    // Freezing disables the NavMeshAgent and attaches an ice cube loaded from
                    // Resources. It also stops the animator, cancels the attack wind-up and puts
                    // the enemy in Stop.
                    enemyCon.GetComponent<NavMeshAgent>().enabled = false;
                    thisTimer = 0;
                    thisTimer += Time.fixedDeltaTime;
                    IceObj = GameObject.Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/IceCube"), enemyCon.transform.position, Quaternion.identity);
                    IceObj.transform.parent = enemyCon.transform;
                    enemyCon.SetIceCube(IceObj);
                    enemyCon.AnimaCon.ThisAnima.speed = 0;
                    enemyCon.AttackPre(enemyCon.EnemyWeapon, false);//关闭攻击前摇
                    enemyCon.SetStatus(EnemyStatus.Stop);
                }
                else
                {
                    thisTimer += Time.fixedDeltaTime;
                    if (thisTimer >= EndTimer)
                    {
                        thisTimer = 0;
                        try
                        {
                            GameObject Obj = enemyCon.transform.Find(exceptionStatus.ToString() + "(Clone)").gameObject;
                            Obj.transform.parent = null;
                            ObjectPool.instance.Return(Obj);
                        }
                        catch (System.Exception) { }
                        enemyCon.GetComponent<NavMeshAgent>().enabled = true;
                        exceptionStatus = ExceptionStatus.Null;
                        // The ice cube is handed to ObjectPool and the reference is cleared, so
                        // the next freeze creates a fresh one.
                        if (IceObj != null)//解冻后将冰块回收
                        {
                            ObjectPool.instance.Return(IceObj);
                            IceObj = null;
                        }
                        enemyCon.AnimaCon.ThisAnima.speed = 1;
                        enemyCon.SetStatus(EnemyStatus.Null);
                        return true;
                    }
                }
                // Every frozen step that does not thaw returns false.
                return false;              
            default:
                return true;               
        }
    }
    #endregion
}
