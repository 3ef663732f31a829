/*
 * A bullet that periodically spawns more bullets around itself. SetBySplitBullet must run first:
 * it stores the enemy and loads the split config that InsBullet and SplitBullet read. InsBullet
 * attaches a pooled carrier b1 and arms the countdown; SplitBullet subtracts Time.fixedDeltaTime
 * per call and, when it ends, fires a cross or left-right spread from the splitBullets anchor,
 * then returns this bullet to the pool or re-arms.
 */
using System;
using UnityEngine;

public class SplitiBulletClass : BulletClass
{
    public Transform splitBullets;
    public BySpBulletCfg _BySpBulletCfg;
    float timer;
    Transform splitParent;
    public GameObject b1;

    public void SetBySplitBullet(EnemyCon enemyClass)
    {
        ToTheEnemy = enemyClass;
        // The split config is reached through the enemy's BulletID and its BySplitBulletID; an
        // unknown OnBulletType name makes Enum.Parse throw.
        _BySpBulletCfg = Singleton<CfgController>.Instance.ReadBSbullet(Singleton<CfgController>.Instance.ReadEBullet(enemyClass.BulletID).BySplitBulletID);
        bulletType = (BulletType)Enum.Parse(typeof(BulletType), _BySpBulletCfg.OnBulletType);
    }
    public virtual void InsBullet(string name, string TarTag, int atk)
    {
            // The carrier is fetched once and reused, so later calls re-parent the same b1.
            if (b1==null)
            {
                b1 = ObjectPool.instance.Get("QXPrefab/" + name, transform.position, Quaternion.identity);
            }

            b1.transform.parent = transform;
            b1.transform.localEulerAngles = Vector3.zero;
            b1.transform.localScale = Vector3.one;
            // Timing 0.5 with a 0.02 s physics step splits on the 25th SplitBullet call.
            timer = (float)_BySpBulletCfg.Timing;
            splitParent = b1.transform;
            b1.GetComponent<BulletCon>().SetData(Singleton<CfgController>.Instance.ReadEBullet(EBullet.ID));
    }
    public virtual void SplitBullet()
    {
        try
        {
            // A countdown already at or below zero is pinned to 0 and no split happens until
            // InsBullet re-arms it.
            if (timer > 0)
            {
                timer -= Time.fixedDeltaTime;
                if (timer <= 0)
                {
                    splitBullets.parent = splitParent;
                    splitBullets.localPosition = Vector3.zero;
                    splitBullets.localRotation = Quaternion.identity;
                    splitBullets.localScale = Vector3.one;
                    // Modes other than Ten and RL spawn nothing but still follow the DestroyOn
                    // rule below.
                    switch ((SplitMode)Enum.Parse(typeof(SplitMode), _BySpBulletCfg.SplitMode))
                    {
                        case SplitMode.Ten:
                            InsTenGun(splitBullets, Singleton<CfgController>.Instance.ReadEBullet(_BySpBulletCfg.ByBulletID));
                            break;
                        case SplitMode.RL:
                            InsRL(splitBullets, Singleton<CfgController>.Instance.ReadEBullet(_BySpBulletCfg.ByBulletID));
                            break;
                        default:
                            break;
                    }
                    if (_BySpBulletCfg.DestroyOn)
                    {
                        ObjectPool.instance.Return(gameObject);
                        // b1 stays a child of this bullet, so its offset is reset for the next use
                        // from the pool.
                        b1.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        timer = (float)_BySpBulletCfg.Timing;
                    }
                }
            }
            else
            {
                timer = 0;
            }
        }
        catch (System.Exception e)
        {
            // If the exception struck after the countdown ended, the next call pins it to 0 and
            // splitting stops.
            Debug.LogError(e);
        }
    }

    private void InsTenGun(Transform tran, E_BulletCfg e_Bullet)
    {
        try
        {
            Vector3[] v3 = new Vector3[4];
            v3[0] = Vector3.forward;
            v3[1] = Vector3.back;
            v3[2] = Vector3.left;
            v3[3] = Vector3.right;

            Vector3[] v30 = new Vector3[4];
            v30[0] = new Vector3(0, 0, 0);
            v30[1] = new Vector3(-180, 0, 0);
            v30[2] = new Vector3(0, -90, 0);
            v30[3] = new Vector3(0, 90, 0);
            for (int t = 0; t < v3.Length; t++)
            {
                // Each arm gets BulletNumber bullets; the forward arm places them at z = 1, -1,
                // -3, back at z = -1, 1, 3, left at x = -1, 1, 3 and right at x = 1, -1, -3.
                for (int i = 0; i < e_Bullet.BulletNumber; i++)
                {
                    GameObject bullet = ObjectPool.instance.Get("QXPrefab/" + e_Bullet.BulletType.ToString(), tran.position, Quaternion.identity);
                    bullet.transform.parent = tran;
                    bullet.transform.localPosition = v3[t];
                    bullet.transform.localEulerAngles = v30[t];
                    bullet.transform.localScale = Vector3.one * (float)e_Bullet.BulletSize;
                    if (t >= 2)
                    {
                        if ((t & 1) == 1)
                        {
                            v3[t].x -= 2;
                        }
                        else
                        {
                            v3[t].x += 2;
                        }
                    }
                    else
                    {
                        if ((t & 1) == 1)
                        {
                            v3[t].z += 2;
                        }
                        else
                        {
                            v3[t].z -= 2;
                        }
                    }
                    bullet.transform.GetComponent<BulletCon>().SetData(e_Bullet);
                    // Unparenting keeps the world pose, so the bullet no longer follows the
                    // splitting bullet.
                    bullet.transform.parent = null;
                }
            }
        }
        catch (System.Exception e)
        {
            // Any spawn failure logs and pauses the game by setting timeScale to 0.
            Debug.LogError("游戏停止时间 : " + e.Message);
            Time.timeScale = 0;
        }
    }
    private void InsRL(Transform tran, E_BulletCfg e_Bullet)
    {
        Vector3[] v3 = new Vector3[2];
        v3[0] = new Vector3(-1, 0, 0);
        v3[1] = new Vector3(1, 0, 0);
        Vector3[] v31 = new Vector3[2];
        v31[0] = new Vector3(0, -90, 0);
        v31[1] = new Vector3(0, 90, 0);

        for (int t = 0; t < v3.Length; t++)
        {
            // Two arms at x = -1 and 1 facing -90 and 90 degrees yaw; each further bullet sits 1
            // unit further along +x, so the left arm gives -1, 0, 1 and the right 1, 2, 3.
            for (int i = 0; i < e_Bullet.BulletNumber; i++)
            {
                GameObject bullet = ObjectPool.instance.Get("QXPrefab/" + e_Bullet.BulletType.ToString(), tran.position, Quaternion.identity);
                bullet.transform.parent = tran;
                bullet.transform.localPosition = v3[t];
                bullet.transform.localEulerAngles = v31[t];
                bullet.transform.localScale = Vector3.one * (float)e_Bullet.BulletSize;
                // The world rotation is taken while parented and put back after unparenting.
                Vector3 v32 = bullet.transform.eulerAngles;
                v3[t].x++;
                bullet.transform.GetComponent<BulletCon>().SetData(e_Bullet);
                bullet.transform.parent = null;
                bullet.transform.eulerAngles = v32;
            }
        }
    }

}
