/*
 * Drives a split bullet with the same short start delay as BulletCon. The first fixed step after
 * the delay creates the single child bullet through InsBullet for the plain bullet types;
 * SplitiBullet itself only logs, because it has no shape of its own. Every later fixed step calls
 * SplitBullet.
 */
using UnityEngine;
/// <summary>
/// 分裂子弹
/// </summary>
public class SplitiBulletCon : SplitiBulletClass
{
    #region 生命周期
    private void OnEnable()
    {
        timer = 0.01f; isen = false;
        //初始化子弹1
        if (b1 != null) { b1.transform.localPosition = Vector3.zero; }
    }
    private float timer = 0.01f;//生命时长
    private bool isen;//初始化用
    private void FixedUpdate()
    {
        //每个子弹都是一样的，需要判断调用，初始化和移动
        if (timer <= 0)
        {
            if (!isen)
            {
                isen = true;
                //控制初始
                switch (bulletType)
                {
                    case BulletType.BulletGun:
                    //默认子弹类型
                    case BulletType.LightBullet:
                    case BulletType.TriangleBullet:
                    case BulletType.CircleBullet:
                    case BulletType.FlyingFloorBullet:
                    //单个子弹初始化
                    InsBullet(bulletType.ToString(), EBullet.TarTag, EBullet.ATK);
                    break;
                    case BulletType.SplitiBullet:
                    //分裂子弹不应该独立存在 不需要初始化
                    Debug.Log("本身是没有形态的");
                    break;
                    default:
                    break;
                }
                // Returning after setup means splitting starts on the next fixed step.
                return;
            }
            SplitBullet();
        }
        else { timer -= Time.fixedDeltaTime; }
    }
    #endregion



}
