/*
 * Sets up a pooled projectile from a bullet config record, moves it according to its bullet type,
 * applies damage on contact and returns it to the object pool. SetData copies the config and
 * scales the attack. SetthisTime must run after it, because it fixes the expiry time, finds the
 * player and starts the arc for hurl bullets or the turn for Perak bullets. FlyBullet and
 * EnterLife act on each call using the given transform and time. Bounce filters contacts by tag,
 * layer and name before Ending hands the bullet, or its split-bullet parent, back to the pool
 * after ReDestroy spawns a hit effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BulletClass : MonoBehaviour {

    public BulletType bulletType;

    //设置发送方
    public EnemyCon ToTheEnemy { get; set; }

    public E_BulletCfg EBullet = new E_BulletCfg();

    public float EnaTimer { get; set; }

    /// <summary>
    /// Player transform, looked up once by tag in SetthisTime. Tracking and Perak bullets steer
    /// toward its collider centre, and a TrackingBullet stays still while it is null.
    /// </summary>
    private Transform Ptran;

    [System.NonSerialized]
    public bool loock = true;

    #region 子弹自身参数

    private Vector3 Hurlpoint;
    /// <summary>
    /// Squared launch distance to Hurlpoint, taken in SetthisTime; FlyBullet divides the current
    /// squared distance by it to shape the arc.
    /// </summary>
    private float distanceToTarget;

    #endregion

    /// <summary>
    /// Absolute expiry time. It stays 0 until SetthisTime runs, and EnterLife ignores end times
    /// that round to 0.
    /// </summary>
    private float EndTime = 0;
    /// <summary>
    /// 子弹数据
    /// </summary>
    /// <param name="enemyCon"></param>
    public void SetData(EnemyCon enemyCon)
    {
        ToTheEnemy = enemyCon;
        // Looks up the config for the enemy's BulletID and applies it through the overload below.
        SetData(Singleton<CfgController>.Instance.ReadEBullet(enemyCon.BulletID));
    }

    public void SetData(E_BulletCfg ebullect)
    {
        try
        {
            this.EBullet.ID = ebullect.ID;
            this.EBullet.Speed = ebullect.Speed;
            this.EBullet.Speed = this.EBullet.Speed <= 0 ? ebullect.Speed : this.EBullet.Speed;
            this.EBullet.BulletSize = ebullect.BulletSize;
            // Uniform scale equals BulletSize, so 0.5 gives half size; ReDestroy reuses the same
            // size for the hit effect.
            transform.localScale = Vector3.one * (float)EBullet.BulletSize;
            AllStatic.EffectSize_Fun(transform);
            // Attack is scaled by the global modifier and truncated: ATK 15 with a modifier of 1.5
            // gives 22.
            this.EBullet.ATK = (int)(ebullect.ATK * Singleton<GlobalDatas>.Instance.AllProblem_Str.Atk_mod);
            this.EBullet.TarTag = ebullect.TarTag;
            this.EBullet.IsVal = ebullect.IsVal;
            this.EBullet.Life = ebullect.Life;
            this.EBullet.BySplitBulletID = ebullect.BySplitBulletID;

            if (bulletType == BulletType.HurlBullet)
            {
                // The landing point is fixed here, 2 units below the object named Player, so a
                // hurl bullet lands where the player stood at setup.
                Hurlpoint = GameObject.Find("Player").transform.position;
                Hurlpoint.y -= 2;
                this.loock = true;
                StartCoroutine(HurlBullet_Fun(0.2f));
            }
        }
        catch (System.Exception e)
        {
            // Any failure during setup, such as no Player object, is logged, and the fields
            // already assigned are kept.
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Turns the collider off for t seconds and back on, so a hurl bullet registers no contacts
    /// right after setup.
    /// </summary>
    IEnumerator HurlBullet_Fun(float t)
    {
        this.transform.GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(t);
        this.transform.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// 触碰处理
    /// tag 为指定伤害目标
    /// </summary>
    /// <param name="collider"></param>
    /// <param name="tran"></param>
    /// <param name="tartag"></param>
    public virtual void Bounce(Collider collider, Transform tran, string tartag)
    {
        // Enemy-tagged hits do damage only when the bullet targets enemies; otherwise the bullet
        // passes through. Player-tagged hits need TarTag Player. Props, traps and areas never stop
        // the bullet, and other tags go on to the layer and name checks.
        switch (collider.tag)
        {
            case "Enemy":
                if (EBullet.TarTag == "Enemy")
                {
                    collider.GetComponent<EnemyCon>().Hit(EBullet.ATK, tran, AttackType.Gun, Color.white, Color.blue);
                    break;
                }
                return;
            case "Player":
                if (EBullet.TarTag != "Player")
                {
                    return;
                }
                if (collider.GetComponent<PlayerCon>() != null)
                {
                    collider.GetComponent<PlayerCon>().Hit(EBullet.ATK, tran, AttackType.Gun, Color.white, Color.blue);

                }
                break;
            case "Prop":
                return;
            case "Traps":
                return;
            case "Area":
                return;

        }

        // The layer and name checks also run after a hit on a player, and any case that returns
        // leaves the bullet in flight.
        switch (collider.gameObject.layer)
        {
            case 8:
                //obstacle
                if (collider.GetComponent<ObstacleScript>() != null)
                {
                    // Obstacles take the bullet's attack before the bullet is ended.
                    collider.GetComponent<ObstacleScript>().ToBeAttack(EBullet.ATK);
                    Ending(false);
                }

                break;
            case 5:
                //UI
                return;
            case 13:
                //EnemyCombat
                return;
            default:
                break;
        }

        switch (collider.gameObject.name)
        {
            case "NewSpikeTrap_1":
                return;
            case "WaterCube(Clone)":
                return;

        }


        // Any contact not filtered out above ends the bullet and returns it to the pool.
        Ending(false);
    }


    /// <summary>
    /// 子弹飞行轨迹
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="speed"></param>
    public virtual void FlyBullet(Transform tran, float speed)
    {
        switch (bulletType)
        {
            case BulletType.PistolsBullet:
            case BulletType.WaterDropBullet:
            case BulletType.BoxBullet:
            case BulletType.ShericalBullet:
            case BulletType.CapsuleBullet:
                // Moves one step along local forward; speed is the distance moved per call.
                tran.Translate(Vector3.forward * speed);
                break;
            case BulletType.TrackingBullet:

                // Re-aims at the player's collider centre on every call, so the path curves as the
                // player moves.
                if (Ptran != null)
                {
                    Vector3 p = Ptran.GetComponent<Collider>().bounds.center;
                    tran.LookAt(p);
                    tran.Translate(Vector3.forward * speed);
                }

                break;
            case BulletType.HurlBullet:
                if (!loock)
                {
                    // The arc angle is min(1, d²/d0²) × 90, where d0 is the launch distance; it is
                    // clamped to 42 and applied as an upward pitch. At launch the ratio is 1, so
                    // the bullet climbs at 42 degrees. At a quarter of the launch squared distance
                    // the pitch is 22.5, and it flattens toward the target.
                    tran.LookAt(Hurlpoint);
                    var distanceSquared = (tran.position - Hurlpoint).sqrMagnitude;
                    var angle = Mathf.Min(1, distanceSquared / distanceToTarget) * 90;
                    tran.rotation *= Quaternion.Euler(Mathf.Clamp(-angle, -42, 42), 0, 0);
                    var distanceSquared2 = (tran.position - Hurlpoint).sqrMagnitude;
                    // The step is capped by the squared distance left, so with speed 0.5 and 0.09
                    // left it moves only 0.09.
                    tran.Translate(Vector3.forward * Mathf.Min(speed, distanceSquared2));
                }
                break;
            case BulletType.PerakBullet:
                tran.Translate(Vector3.forward * speed);
                break;
            case BulletType.SplitiBullet:
                break;
        }
    }

    public virtual void SetthisTime(float time)
    {
        // Life uses the same units as the time passed in: time 10 and Life 3 give an EndTime of
        // 13.
        this.EndTime = time + (float)EBullet.Life;

        if (Ptran == null)
        {
            try
            {
                // FindGameObjectWithTag returns null when no object has the tag, so reading
                // .transform throws and the error is logged; Ptran then stays null.
                Ptran = GameObject.FindGameObjectWithTag("Player").transform;
            }
            catch (System.Exception)
            {
                Debug.LogError("没有玩家对象");
            }
        }

        switch (bulletType)
        {
            case BulletType.HurlBullet:
                loock = false;
                distanceToTarget = (this.transform.position - Hurlpoint).sqrMagnitude;
                // A tip marker is placed at the landing point at half the bullet's scale. When the
                // firing enemy is known, the marker is moved to that enemy's height.
                var tip = Singleton<GlobalDatas>.Instance.AttackPointTips_Fun(Hurlpoint, 0.5f, new Color(0, 0.3f, 1));
                Singleton<GlobalDatas>.Instance.EffectSize_Fun(tip, this.transform.localScale.x / 2);
                if (ToTheEnemy != null)
                {
                    tip.position = new Vector3(tip.position.x, ToTheEnemy.transform.position.y, tip.position.z);
                }

                break;
            case BulletType.PerakBullet:

                if (ToTheEnemy != null)
                {
                    // Perak bullets start facing opposite the enemy's forward, 2 units out. They
                    // then yaw 30 to 180 degrees to a random side, and DOLookAt turns them toward
                    // the player over 1.3 seconds; since FlyBullet keeps moving them forward, they
                    // curve back.
                    this.transform.forward = -ToTheEnemy.transform.forward;
                    this.transform.position += this.transform.forward * 2;
                }
                this.transform.eulerAngles += new Vector3(0, Random.Range(0, 2) == 0 ? Random.Range(-180, -30) : Random.Range(30, 180), 0);
                this.transform.DOLookAt(Ptran.GetComponent<Collider>().bounds.center, 1.3f);
                break;
            case BulletType.PistolsBullet:
            case BulletType.WaterDropBullet:
            case BulletType.BoxBullet:
            case BulletType.ShericalBullet:
            case BulletType.CapsuleBullet:
            case BulletType.TrackingBullet:
            case BulletType.SplitiBullet:
                break;
        }

    }

    /// <summary>
    /// 计数生命
    /// </summary>
    /// <param name="timer"></param>
    public virtual void EnterLife(float timer)
    {
        // Expires once timer reaches EndTime. An EndTime that rounds to 0, as it does before
        // SetthisTime, never expires.
        if (timer >= EndTime && Mathf.Round(EndTime) != 0)
        {
            Ending(false);
        }
    }
    /// <summary>
    /// 子弹特殊效果处理，删除时会用得到
    /// </summary>
    /// <param name="istrigger"></param>
    public virtual void Ending(bool istrigger = false)
    {
        // With istrigger true, a bullet whose IsVal is set stays alive; otherwise this behaves
        // like Ending(false).
        if (istrigger)
        {
            if (EBullet.IsVal)
            {
                return;
            }
            else
            {
                Ending(false);
            }

        }
        else
        {
            // A bullet whose config ID is null is left as it is.
            if (EBullet.ID != null)
            {
                // A bullet under a split-bullet clone returns its whole parent group to the pool
                // and is recentred within it.
                if (this.transform.parent != null && this.transform.parent.name == "SplitiBullet(Clone)")
                {
                    ReDestroy();
                    ObjectPool.instance.Return(this.transform.parent.gameObject);
                    this.transform.localPosition = Vector3.zero;
                }
                else
                {
                    ReDestroy();
                    ObjectPool.instance.Return(this.gameObject);
                }

            }
        }

    }
    /// <summary>
    /// 主要是删除子弹特效的
    /// </summary>
    public void ReDestroy()
    {
        try
        {
            // The hit effect path is built from the bullet type name, so PistolsBullet gives
            // PistolsBullet_Hit under that folder. Any error here is swallowed, so Ending still
            // returns the bullet.
            var go = ObjectPool.instance.Get("QXPrefab/BulletHit/" + bulletType.ToString() + "_Hit", this.transform.position, Quaternion.identity);

            Singleton<GlobalDatas>.Instance.EffectSize_Fun(go.transform, (float)EBullet.BulletSize);
        }
        catch (System.Exception)
        {

        }
    }

}
