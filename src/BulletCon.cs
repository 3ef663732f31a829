/*
 * Drives one bullet on top of BulletClass. Each time it is enabled it waits a short countdown. The
 * first fixed step after that only records a start time, and each later fixed step advances its
 * life and moves it at EBullet.Speed. Triggers within 0.1 s of enabling are ignored.
 */
using UnityEngine;
/// <summary>
/// 子弹脚本
/// </summary>
public class BulletCon : BulletClass
{
    #region 生命周期 
    /// <summary>
    /// Resetting here makes every reactivation repeat the same delay and first-step setup, and
    /// restarts the trigger grace period.
    /// </summary>
    private void OnEnable()
    {
        timer = 0.01f;
        isen = false;
        /*子弹活动时长*/
        loock = true; EnaTimer = Time.timeSinceLevelLoad;
    }
    private float timer = 0.01f;//生命时长
    private bool isen;//初始化用
    private void FixedUpdate()
    {
        //每个子弹都是一样的，需要判断调用，初始化和移动
        if (timer <= 0)
        {
            if (!isen) {
                // The first step after the delay only stores the start time and returns, so
                // movement begins on the following fixed step.
                SetthisTime(Time.timeSinceLevelLoad);isen = true;
                return; }
            EnterLife(Time.timeSinceLevelLoad);
            FlyBullet(transform, (float)EBullet.Speed);
        }
        else { timer -= Time.fixedDeltaTime; }
    }
    private void OnTriggerEnter(Collider other)
    {//增加0.1防误触
        // EnaTimer is the enable time recorded in OnEnable.
        if (Time.timeSinceLevelLoad > EnaTimer + 0.1f) { Bounce(other, transform, EBullet.TarTag); }
    }
    #endregion

}
