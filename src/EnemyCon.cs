/*
 * Runs one enemy's per-physics-step behaviour and reacts to its collisions and triggers. On enable
 * it joins the GameManager enemy list and shows its HP bar and mark, and on disable it hides them.
 * Start records the spawn point and time and loads DefaultID data if SetData has not given it an
 * HP bar. Each FixedUpdate first runs the status effects in statusDatas, any of which can end the
 * step. Then the step branches on Estatus, while collisions and triggers change state through
 * Nav_Enter, the bounce helpers and SetStatus.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyCon : EnemyClass
{

    private void Awake()
    {
        AwakeDo();
    }

    public void OnEnable()
    {
        if (!Status(EnemyStatus.DeadBody))
            AllStatic.HasAdd(UnitySingleton<GameManager>.Instance.EnemyList, transform);
        if (MyHPslider != null)
        {
            MyHPslider.gameObject.SetActive(true);
            Mark.gameObject.SetActive(true);
        }
    }

    private void OnDisable()
    {
        if (!Status(EnemyStatus.DeadBody))
        {
            try
            {
                MyHPslider.gameObject.SetActive(false);
                // The mark stays visible only when IsDrilling is set and the enemy is also in
                // Drilling status; otherwise it is hidden with the HP bar.
                if (!IsDrilling || !Status(EnemyStatus.Drilling))
                {
                    Mark.gameObject.SetActive(false);
                }
            }
            catch (System.Exception)
            {            }
        }
    }

    private void Start()
    {
        InsPoint = transform.position;
        InsTimer = Time.timeSinceLevelLoad;
        if (MyHPslider == null)
        {
            SetData(Singleton<CfgController>.Instance.ReadEdata(DefaultID));
        }
    }

    private void FixedUpdate()
    {
        // Falling to y -10 or lower kills the enemy at once and skips the rest of the step.
        if (transform.position.y <= -10)
        {
            Death(0, null, false);
            return;
        }
        if (!Status(EnemyStatus.DeadBody))
        {
            //執行角色異常狀態
            foreach (EnemyException enemyStatus in statusDatas)
            {
                // A status effect that returns false ends the whole step, so the state switch
                // below does not run on that tick.
                if (!enemyStatus.EnemyExStatus(this))
                    return;
            }
            switch (Estatus)
            {
                case EnemyStatus.Standby:
                    {
                        break;
                    }
                case EnemyStatus.Bounce:
                    // The spinning states turn the enemy by _RotaDir times 16 every physics step.
                    transform.Rotate(_RotaDir * 16);
                    break;
                case EnemyStatus.Stalling:
                    transform.Rotate(_RotaDir * 16);
                    Stalling();
                    break;
                case EnemyStatus.StallingEnd:
                    transform.Rotate(_RotaDir * 16);
                    StallingEnd();
                    break;
                case EnemyStatus.Dash:
                    Dashing();
                    break;
                case EnemyStatus.Melee:
                    Meleeing();
                    break;
                case EnemyStatus.Loock:
                    Loocking();
                    break;
                case EnemyStatus.Oexplode:
                    OexplodeIng();
                    break;
                case EnemyStatus.Fexploed:
                    FexplodeIng();
                    break;
                case EnemyStatus.Jump:
                    Jumping();
                    break;
                case EnemyStatus.BackSwking:
                    BackSwing(false);
                    break;
                case EnemyStatus.Action:
                    // The EnemyAction component chooses which eaction entry runs through its own
                    // index.
                    gameObject.GetComponent<EnemyAction>().RunAction(eaction[
                        gameObject.GetComponent<EnemyAction>().index]);
                    break;
                default:
                    Move(transform,Target);
                    break;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Collisions are ignored entirely while the enemy is in back swing, standby or stop.
        if (Estatus == EnemyStatus.BackSwking || Estatus == EnemyStatus.Standby
            || Estatus == EnemyStatus.Stop)
            return;
        if (!collision.transform.CompareTag("Player"))
        {
            // An upward contact normal means the enemy has landed on something, so it goes back to
            // navigation unless it is dead or dashing.
            if (collision.GetContact(0).normal.y > 0)
            {
                if (!Status(EnemyStatus.DeadBody))
                {
                    if (!Status(EnemyStatus.Dash))
                    {
                        Nav_Enter();
                    }
                }
            }
            else if (Mathf.Round(collision.GetContact(0).normal.y) == 0)
            {
                if (Status(EnemyStatus.Dash))
                {
                    if (EnemyWeapon == WeaponType.ConBreakoutSword)
                        DashBoundWall(collision.contacts[0].normal);
                    else
                    {
                        //center-center 偏差半徑範圍 等於為反彈半徑
                        if (Mathf.Abs(collision.contacts[0].point.x -
                            GetComponent<Collider>().bounds.center.x) <= 2)
                        {
                            HitWall();
                            BouncePower(collision.transform, 2);
                        }
                    }
                }
                else
                {
                    if (Status(EnemyStatus.DeadBody))
                    {
                        DeadBodyBounce(collision.transform, collision.contacts[0].normal);
                    }
                    else if (Status(EnemyStatus.Jump))
                    {
                        SetStatus(EnemyStatus.StallingEnd);
                    }
                }
            }
        }
    }

    private new void OnTriggerEnter(Collider other)
    {
        try
        {
            if (other.transform.CompareTag("Enemy"))
            {
                if (other.GetComponent<EnemyCon>().Status(EnemyStatus.DeadBody)
                    && !Status(EnemyStatus.DeadBody) && AreaObj == null)
                {
                    // A corpse pushes a living enemy only while the corpse still moves on x or z,
                    // so a resting body does nothing.
                    if (other.GetComponent<Rigidbody>().velocity.z != 0 || other.GetComponent<Rigidbody>().velocity.x != 0)
                    {
                        DeadBodyBounce(other.transform, Vector3.zero);
                        return;
                    }
                }
            }
            //觸發攻擊判定
            else if (other.gameObject.CompareTag("Player") && EnemyWeapon != WeaponType.StingSword &&
                !other.gameObject.GetComponent<PlayerController>().OnSkill && this.Status(EnemyStatus.Null)
                && Time.timeSinceLevelLoad >= TriHitTime && AreaObj == null)
            {
                // The last status effect decides whether contact damage is dealt, which is a
                // quarter of ATK rounded by Mathf.RoundToInt: ATK 10 gives 2.5, which rounds to 2.
                // AddStruck is called even when no damage is dealt.
                if (statusDatas[statusDatas.Length - 1].EnemyExStatus(this))
                    other.gameObject.GetComponent<PlayerController>().ToBeAttack(
                        Mathf.RoundToInt(ATK / 4f), true);
                other.GetComponent<PlayerState>().AddStruck(transform);
                // Contact damage can then recur no sooner than one second later.
                TriHitTime = Time.timeSinceLevelLoad + 1;
            }
        }
        catch (System.Exception)
        {
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving the water trigger at or below its y hands a living, non-dashing enemy back to
        // navigation.
        if (other.name == "WaterCube(Clone)" && transform.position.y <= other.transform.position.y)
        {
            if (!Status(EnemyStatus.DeadBody))
            {
                if (!Status(EnemyStatus.Dash))
                {
                    Nav_Enter();
                }
            }
        }

    }

}
