/*
 * Runs the player's timed status effects: burning, poison, slow, freeze, hit stun and full stop.
 * Each Add method starts or refreshes a countdown and applies its effect on entry where needed.
 * FixedUpdate ticks every countdown each physics step and undoes the effect when the countdown
 * reaches zero. Immunity flags come from the sibling PlayerSkill, movement, freeze and stun flags
 * live on PlayerController, and damage goes to GameManager.PlayerHp.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerState : MonoBehaviour
{
    private PlayerController player;
    private PlayerSkill skill;
    
    private int burnMaxTime=4;//燃烧时间
    private float burnTime;
    /// <summary>
    /// Countdown to the next damage tick, reset to 1 s after each tick. It is not reset when a burn
    /// ends, so a new burn can tick sooner than one second after it starts; the poison tick timer
    /// below behaves the same way.
    /// </summary>
    private float burnHeartTime=1;
    private int burnHeart=5;

    private int poisoningMaxTime=4;//中毒时间
    private float poisoningTime;
    private float poisoningHeartTime=1;
    private int poisoningHeart=5;


    private int frozenMaxTime=1;//冻结时间
    private float frozenTime;

    private float stopTime;

    /// <summary>
    /// Speed to restore when a stop ends, saved by AddStop. The slow halves and doubles it together
    /// with player.speed, so the restored value matches.
    /// </summary>
    private float speed=6;//减速时间
    private int slowMaxTime=2;
    private float slowTime;

    private float struckMaxTime=0.4f;//受击时间
    private float struckTime;

    private ParticleSystem fireParticle;
    private ParticleSystem poisonParticle;

    void Awake()
    {
        player = GetComponent<PlayerController>();
        skill = GetComponent<PlayerSkill>();
        fireParticle = transform.Find("ElementObj/Burns").GetComponent<ParticleSystem>();
        poisonParticle = transform.Find("ElementObj/Poison").GetComponent<ParticleSystem>();
    }

    void Start()
    {

    }

    /// <summary>
    /// Time.deltaTime read inside FixedUpdate is the fixed timestep, so every countdown drains in
    /// physics time.
    /// </summary>
    private void FixedUpdate()
    {
        CheckOutBurnState();
        CheckOutPoisoningState();
        CheckOutSlowState();
        CheckOutFrozenState();
        CheckOutStruckState();
        CheckOutStopState();
    }

    public void AddBurn()//添加燃烧状态
    {
        // A burn refreshes rather than stacks: another call resets the time to 4 s. At 5 damage
        // per second, a full burn deals up to 20 hp.
        if(!skill.ImmuneFire)
        burnTime = burnMaxTime;
    }
    public void AddPoisoning()//添加中毒状态
    {
        if (!skill.ImmunePoison)
            poisoningTime = poisoningMaxTime;
    }

    public void AddFrozen()//添加冻结状态
    {
        if (skill.ImmuneFrozen)
            return;
        // Entry effects apply only when the player is not already frozen; a repeat call just
        // restarts the 1 s timer.
        if (frozenTime <= 0)
        {
            player.IsFrozen = true;
            transform.Find("PlayerModel").GetComponent<Animator>().speed = 0;
            transform.Find("FrozenModel").gameObject.SetActive(true);

        }
        frozenTime = frozenMaxTime;
    }

    public void AddSlow()//添加减速状态
    {
        // Speed is halved only from the unslowed state, which is detected by slowTime == 0;
        // CheckOutSlowState sets the timer back to exactly 0 for that reason. Example: speed 6
        // becomes 3 for 2 s, then returns to 6.
        if (slowTime == 0)
        {
            player.speed *= 0.5f;
            speed *= 0.5f;
        }
        slowTime = slowMaxTime;
    }

    public void AddStruck(Transform hitObj)//添加受击状态
    {
        if (!player.IsInvincible)
        {
            struckTime = struckMaxTime;
            player.BeStruck = true;
            // Velocity is zeroed first so the knockback from the hit position, force 7000 within
            // radius 5, is not added to the current motion.
            GetComponent<Rigidbody>().velocity=Vector3.zero;
            GetComponent<Rigidbody>().AddExplosionForce(7000, hitObj.position, 5);
            player.DoInvincible();
        }
    }

    public void AddStop(float time)
    {
        // Saving only when not already stopped keeps a second stop from saving 0 as the speed to
        // restore. The new time replaces what remains, even if it is shorter.
        if (stopTime <= 0)
        {
            speed = player.speed;
        }
        player.speed = 0;
        stopTime = time;
    }

    private void CheckOutBurnState()
    {
        if (burnTime > 0)
        {
            burnTime -= Time.deltaTime;
            if (burnHeartTime > 0)
            {
                burnHeartTime -= Time.deltaTime;
                if (burnHeartTime <= 0)
                {
                    UnitySingleton<GameManager>.Instance.PlayerHp -= burnHeart;
                    UnitySingleton<GameManager>.Instance.Enemyhit = "火焰元素";
                    burnHeartTime = 1;
                }
            }

            if (!fireParticle.isPlaying)
                fireParticle.Play();
        }
        else
        {
            if (fireParticle.isPlaying)
                fireParticle.Stop();
        }
    }
    private void CheckOutPoisoningState()
    {
        if (poisoningTime > 0)
        {
            poisoningTime -= Time.deltaTime;
            if (poisoningHeartTime > 0)
            {
                poisoningHeartTime -= Time.deltaTime;
                if (poisoningHeartTime <= 0)
                {
                    UnitySingleton<GameManager>.Instance.PlayerHp -= poisoningHeart;
                    UnitySingleton<GameManager>.Instance.Enemyhit = "毒药";
                    poisoningHeartTime = 1;
                }
            }
            if (!poisonParticle.isPlaying)
                poisonParticle.Play();
        }
        else
        {
            if (poisonParticle.isPlaying)
                poisonParticle.Stop();
        }
    }
    private void CheckOutSlowState()
    {
        if (slowTime > 0)
        {
            slowTime -= Time.deltaTime;
            if (slowTime <= 0)
            {
                player.speed /= 0.5f;
                speed /= 0.5f;
                slowTime = 0;
            }
        }
    }
    private void CheckOutFrozenState()
    {
        if (frozenTime > 0)
        {
            frozenTime -= Time.deltaTime;
            if (frozenTime <= 0)
            {
                player.IsFrozen = false;
                transform.Find("PlayerModel").GetComponent<Animator>().speed = 1;
                transform.Find("FrozenModel").gameObject.SetActive(false);
                frozenTime = 0;
            }
        }
    }
    private void CheckOutStruckState()
    {
        if (struckTime > 0)
        {
            struckTime -= Time.deltaTime;
            if (struckTime <= 0)
            {
                player.BeStruck = false;
                struckTime = 0;
            }
        }
    }

    private void CheckOutStopState()
    {
        if (stopTime > 0)
        {
            stopTime -= Time.deltaTime;
            if (stopTime <= 0)
            {
                player.speed = speed;
                stopTime = 0;
            }
        }
    }
}
