/*
 * An enemy weapon attack: WeaponCon arms it through SetthisTime on each enable and calls EnterLife
 * every physics step with the level time. Once that time reaches EndTime, 0.01 s after enabling,
 * EnterLife fires by weaponType, sets ToTheEnemy to BackSwking and deactivates the weapon. The
 * random burst and both flame types return early to stay active over later steps, the burst until
 * bnum runs out and the flames for 3 s. Bullets come from the object pool by BulletType name and
 * take data from ToTheEnemy through SetBulData; flame types also damage the TarTag object by
 * trigger contact.
 */
using UnityEngine;

public class WeaopnClass : MonoBehaviour
{
    public E_BulletCfg bulletCfg = new E_BulletCfg();
    public WeaponType weaponType;
    public EnemyCon ToTheEnemy;
    private GameObject Eig;

    private float firetimer;
    private float EndTime;
    /// <summary>
    /// Delay from enabling to the first EnterLife action.
    /// </summary>
    private float FireTimer=0.01f;
    /// <summary>
    /// Level time at which a flame weapon ends; set to enable time plus 3 by SetthisTime.
    /// </summary>
    private float bbqTimer=3;
    /// <summary>
    /// Shots left in a random burst.
    /// </summary>
    private int bnum=1;
    /// <summary>
    /// Level time of the next flame damage tick; -1 means no contact since the last arming.
    /// </summary>
    private float onHit = -1;
    public void Decade()
    {
        ObjectPool.instance.Return(gameObject);
    }
    /// <summary>
    /// 单发
    /// </summary>
    public void InsPistol()
    {
        Vector3 v3 = Vector3.zero;
        for (int i = 0; i < bulletCfg.BulletNumber; i++)
        {
            GameObject bullet = ObjectPool.instance.Get("QXPrefab/" + bulletCfg.BulletType.ToString(), transform.position, Quaternion.identity);
            SetBulData(bullet);

            bullet.transform.parent = this.transform;
            bullet.transform.eulerAngles = transform.eulerAngles;
            Vector3 ev3 = transform.eulerAngles;
            // Offsets in weapon-local x run 0, -2, -1, -3, -2 and so on, as odd and even bullets
            // step by +1 and -2.
            bullet.transform.localPosition = v3;
            
            if ((i & 1) == 1)
            {
                v3.x+=1f;
            }
            else
            {
                v3.x-=2f;
            }
            
            // Unparenting keeps the world pose, and the saved rotation is reapplied.
            bullet.transform.parent = null;
            bullet.transform.eulerAngles = ev3;
        }
    }
    public void InsShrapnelBulletCon()
    {
        try
        {
            // Integer Random.Range excludes the top, so 3 to 9 bullets.
            for (int i = Random.Range(3, 10), t = 0; t < i; t++)
            {
                GameObject bullet = ObjectPool.instance.Get("QXPrefab/" + bulletCfg.BulletType.ToString(), transform.position, Quaternion.identity);
                bullet.transform.parent = transform;
                bullet.transform.localPosition = Vector3.zero;
                // Yaw and roll each fall in -16 to 31 degrees, so the spread leans to positive
                // angles.
                Vector3 v3 = new Vector3() { y = Random.Range(-16, 32), z = Random.Range(-16, 32), };
                bullet.transform.localRotation = Quaternion.Euler(v3);

                Vector3 ev3 = bullet.transform.eulerAngles;

                SetBulData(bullet);

                bullet.transform.parent = null;
                bullet.transform.eulerAngles = ev3;
            }
        }
        catch (System.Exception )
        {
            Debug.LogError("游戏停止时间 : " + bulletCfg.BulletType);
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// 十字枪
    /// </summary>
    public void InsTenGun(Transform tran)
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
            // Four arms of BulletNumber bullets; forward arm offsets run z = 1, -1, -3, back z =
            // -1, 1, 3, left x = -1, 1, 3, right x = 1, -1, -3.
            for (int t = 0; t < v3.Length; t++)
            {
                for (int i = 0; i < bulletCfg.BulletNumber; i++)
                {
                    GameObject bullet = ObjectPool.instance.Get("QXPrefab/" + bulletCfg.BulletType.ToString(), tran.position, Quaternion.identity);

                    bullet.transform.parent = tran;
                    bullet.transform.localPosition = v3[t];
                    bullet.transform.localEulerAngles = v30[t];
                    Vector3 ev3 = bullet.transform.eulerAngles;
                    if (t >= 2)
                    {
                        if ((t & 1) == 1)
                        {
                            v3[t].x-=2;
                        }
                        else
                        {
                            v3[t].x+=2;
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
                    SetBulData(bullet);
                    bullet.transform.parent = null;
                    bullet.transform.eulerAngles = ev3;
                }
            }
        }
        catch (System.Exception )
        {
            Debug.LogError("游戏停止时间 : " + bulletCfg.BulletType);
            Time.timeScale = 0;
        }
    }
    public void InsEightGun()
    {
        // The second cross fires from a child turned 45 degrees, giving eight directions; that
        // child is created on the first call and reused after.
        InsTenGun(transform);
        if (Eig == null)
        {
            GameObject game = new GameObject("Eig");
            game.transform.parent = transform;
            game.transform.localPosition = Vector3.zero;
            game.transform.localEulerAngles = new Vector3(0, 45, 0);
            game.transform.localScale = Vector3.one;
            Eig = game;
            InsTenGun(game.transform);
        }
        else
        {
            InsTenGun(Eig.transform);
        }
    }
    /// <summary>
    /// 随机连发枪
    /// </summary>
    public void ShotgunRandom()
    {
        try
        {
            // One bullet per call, and only after firetimer; the next shot comes 0 to 0.2 s later.
            if (Time.timeSinceLevelLoad >= firetimer)
            {
                {
                    GameObject bullet = ObjectPool.instance.Get("QXPrefab/" + bulletCfg.BulletType.ToString(), transform.position, Quaternion.identity);
                    bullet.transform.parent = transform;
                    bullet.transform.localPosition = Vector3.zero;
                    Vector3 v3 = new Vector3() { y = Random.Range(-16, 32), z = Random.Range(-16, 32), };
                    bullet.transform.localRotation = Quaternion.Euler(v3);

                    SetBulData(bullet);
                    bullet.transform.parent = null;
                    // The bullet takes the enemy's scale; a null ToTheEnemy throws into the catch,
                    // which pauses the game.
                    bullet.transform.localScale = ToTheEnemy.transform.localScale;
                }
                bnum--;

                firetimer = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.0f, 0.2f);
            }
        }
        catch (System.Exception)
        {
            Debug.LogError("游戏停止时间 : " + bulletCfg.BulletType);
            Time.timeScale = 0;
        }
    }
    private bool EndFire()
    {
        if (bnum<1)
        {
            return true;
        }
        return false;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (weaponType==WeaponType.JetFlamesGun|| weaponType == WeaponType.RoJetFlamesGun)
        {
            if (other.tag==bulletCfg.TarTag)
            {
                // The first damage tick comes 0.7 s after contact begins; AddBurn needs a
                // PlayerState on the target.
                onHit = Time.timeSinceLevelLoad + 0.7f;
                other.GetComponent<PlayerState>().AddBurn();
            }
        }
    }
    private void OnTriggerStay(Collider other)
    {

        if (weaponType == WeaponType.JetFlamesGun|| weaponType == WeaponType.RoJetFlamesGun)
        {
            // Damage waits for an enter to arm onHit, then repeats every 0.7 s while contact
            // lasts.
            if (onHit != -1)
            {
                if (Time.timeSinceLevelLoad >= onHit)
                {
                    if (other.tag == bulletCfg.TarTag)
                    {
                        HitTarget(other.gameObject);
                        onHit = Time.timeSinceLevelLoad + 0.7f;
                    }
                }
            }
        }
    }

    private void HitTarget( GameObject game)
    {
        try
        {
            {
                // Targets without PlayerCon are hurt through PlayerController unless
                // PlayerSkill.ImmuneFire is set; PlayerCon targets are hit as AttackType.Sword.
                // ATK is rounded, e.g. 2.5 gives 2. A missing component throws and the empty catch
                // drops the hit.
                if (game.GetComponent<PlayerCon>() == null)
                    if (!game.GetComponent<PlayerSkill>().ImmuneFire)
                        game.GetComponent<PlayerController>().ToBeAttack(Mathf.RoundToInt(bulletCfg.ATK), true);
                    else
                        return;
                else
                    game.GetComponent<PlayerCon>().Hit(Mathf.RoundToInt(bulletCfg.ATK), transform, AttackType.Sword, Color.white, Color.red);
            }
        }
        catch (System.Exception)
        {
        }
    }
    private void SetBulData(GameObject game)
    {
        // Plain bullets get the enemy data alone; otherwise the object must carry SplitiBulletCon,
        // which also gets the split setup.
        if (game.GetComponent<BulletCon>()!=null)
        {
            game.transform.GetComponent<BulletCon>().SetData(ToTheEnemy);
        }
        else
        {
            game.transform.GetComponent<SplitiBulletCon>().SetData(ToTheEnemy);
            game.transform.GetComponent<SplitiBulletCon>().SetBySplitBullet(ToTheEnemy);
        }
        
    }

    public virtual void SetthisTime( float time)
    {
        EndTime = time + FireTimer;
        // A burst fires 6 to 14 shots, the top being excluded.
        bnum = UnityEngine.Random.Range(6, 15);
        bbqTimer = time + 3;
        // Clearing onHit keeps a reused pooled weapon from carrying an old damage schedule.
        onHit = -1;
    }

    public virtual void EnterLife( float timer)
    {
        // Enabled at 10 s, EndTime is 10.01: a pistol fires on the first step at or after that and
        // is disabled the same step, while a flame stays until 13 s.
        if (timer >= EndTime)
        {
            switch (weaponType)
            {
                case WeaponType.PistolGun:
                    InsPistol();
                    break;
                case WeaponType.ShotGun:
                    InsShrapnelBulletCon();
                    break;
                case WeaponType.TenGun:
                    InsTenGun(transform);
                    break;
                case WeaponType.EightGun:
                    InsEightGun();
                    break;
                case WeaponType.ShotRandomGun:
                    if (!EndFire())
                    {
                        ShotgunRandom();
                        return;
                    }
                    break;
                case WeaponType.JetFlamesGun:
                    if (bbqTimer>Time.timeSinceLevelLoad)
                    {
                        return;
                    }
                    break;
                case WeaponType.RoJetFlamesGun:
                    if (ToTheEnemy != null)
                    {
                        // The enemy turns each step to face its target's collider center.
                        ToTheEnemy.transform.LookAt(ToTheEnemy.Target.GetComponent<Collider>().bounds.center);
                    }
                

                    if (bbqTimer > Time.timeSinceLevelLoad)
                    {
                        return;
                    }
                    break;
                default:
                    // Unknown types only log, then end like the rest.
                    Debug.Log("没有这类型的生成 " + weaponType);
                    break;
            }
            // Single-shot types fire once and end here in the same step.
            ToTheEnemy.SetStatus(EnemyStatus.BackSwking);
            gameObject.SetActive(false);
        }
    }
}
public class WeaponCon : WeaopnClass
{
    /// <summary>
    /// Runs on every enable, re-arming the weapon each time it is enabled.
    /// </summary>
    private void OnEnable()
    {
        SetthisTime(Time.timeSinceLevelLoad);
    }
    private void FixedUpdate()
    {
        // Fed the level time, the same clock SetthisTime used.
        EnterLife(Time.timeSinceLevelLoad);
    }
}
