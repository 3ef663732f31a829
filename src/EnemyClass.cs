/*
 * Drives one enemy unit: SetData turns a config record into stats, models, weapons and boss or
 * elite scaling, and Move is the per-tick loop that walks the NavMeshAgent, counts down CD and
 * hands off to AttackPlayer. AttackPlayer and SetStatus switch Estatus, and per-status tick
 * methods such as Dashing, Meleeing, Jumping, FexplodeIng and Stalling carry out each move. Damage
 * enters through Bounce, Hit or DeadBodyBounce, goes through MinHP to Death, and ends in the Reado
 * coroutine that tears the object down. State shared across all of these includes Estatus, the
 * live CD countdown, basicData and the switch between an enabled agent with a kinematic body and a
 * free physics body. AwakeDo must run before SetData, since SetData uses ThisRigid, AttackPoint
 * and the EnemyAction component that only AwakeDo sets up. For non-boss units, onSmallClose must
 * also be set before SetData.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Overrides AttackPlayer, BackSwing, Status, SetStatus, Hit and Death from PlayerAndEnemyClass and
/// adds its own navigation, damage and special-attack state.
/// </summary>
public class EnemyClass : PlayerAndEnemyClass  
{
    /// <summary>
    /// Inspector defaults; with a non-null config, SetData overwrites HP, CD and Speed.
    /// </summary>
    public string DefaultID = "1";
    public int HP = 1;
    /// <summary>
    /// Live attack countdown, separate from the configured basicData.CD. Move lowers it each tick
    /// and resets it to basicData.CD plus jitter. AttackPlayer fires once it reaches 0 and then
    /// sets it back to 0.
    /// </summary>
    public float CD = 2;
    /// <summary>
    /// Derived from the configured CD in SetData and Nav_Speed(float), so a shorter cooldown also
    /// means faster movement.
    /// </summary>
    public float Speed = 1; 

    /// <summary>
    /// Scaled by Atk_mod on later levels and by ExVal for elites. Reado passes it, cast to int, to
    /// the destroy effect.
    /// </summary>
    [NonSerialized] public float ATK = 1;
    /// <summary>
    /// Step length added to x and z in SetDesPoint and MoveRandom_Fun. Only the sign of the random
    /// direction is used, so each move is exactly this far on each axis.
    /// </summary>
    [NonSerialized] public float MoveDirection = 1;
    /// <summary>
    /// Always compared against squared distances. For example, AttackArea 9 means a reach of 3
    /// units.
    /// </summary>
    [NonSerialized] public float AttackArea = 1;
    /// <summary>
    /// Current attack mode. Mixed mode swaps it to Gun or Sword for one shot, and AttackPlayer
    /// restores it from DefaAttType afterwards.
    /// </summary>
    [NonSerialized] public AttackType attackType = AttackType.Gun; 
    [NonSerialized] public EnemyType enemyType = EnemyType.ZuDang ;
    [NonSerialized] public WeaponType EnemyWeapon = WeaponType.PistolGun;

    [NonSerialized] public string BulletID = "1";
    [NonSerialized] public InsEffect insEffect = InsEffect.none;

    [NonSerialized] public DestroyType destroyType = DestroyType.none;
    /// <summary>
    /// Filled by SetData from the comma-separated Actions string of the action config, one parsed
    /// Eaction per entry.
    /// </summary>
    [NonSerialized] public Eaction[] eaction;


    [NonSerialized] public BasicData basicData;
    /// <summary>
    /// 恶性状态数组
    /// </summary>
    [NonSerialized] public EnemyException[] statusDatas = new EnemyException[Enum.GetValues(typeof(ExceptionStatus)).Length];


    [NonSerialized] public float TriHitTime = 0f;
    [NonSerialized] public GameObject AreaObj;
    [NonSerialized] public Transform Target;
   
    /// <summary>
    /// Size multiplier. It stays 0 for ordinary units, is 3 for bosses and is at least 1 for
    /// elites. BouncePower only knocks a unit back while it is 0.
    /// </summary>
    [NonSerialized] public float ExVal = 0;
    /// <summary>
    /// Percent chance of becoming elite, read from the stage data.
    /// </summary>
    [NonSerialized] public float Eliteodds = 0;
    [NonSerialized] public GameObject rotatorotaSword;

    [NonSerialized] public GameObject dashSword;
    [NonSerialized] public GameObject meleeSword;
    [NonSerialized] public GameObject stingSword;
    [NonSerialized] public GameObject jumpSword;
    [NonSerialized] public GameObject loockSword;
    /// <summary>
    /// Marker object scaled with ExVal. Death, and the frozen-shatter path in Bounce, destroy it.
    /// </summary>
    public Transform Mark;
    public Vector3 InsPoint { get; set; }
    public SliderCon MyHPslider { get; set; }

    public AudioClip _CollAudio;

    public AudioClip HitAudio;
    public AudioClip[] _BounceAudioes;

    public WorldTxtDatas _WTDatas;
    /// <summary>
    /// EntMinHP ignores all damage until 0.1 s after this time.
    /// </summary>
    public float InsTimer {get;set;}
    /// <summary>
    /// First child of the enemy, taken in AwakeDo. Weapon objects are parented to it and moved by
    /// attack type, and Death destroys it.
    /// </summary>
    Transform AttackPoint;//攻击框

    /// <summary>
    /// A value of "1" means no HP-stage weapon changes; any other ID makes Death load an E_Stage.
    /// </summary>
    string StageID = "1";
    /// <summary>
    /// NotCollider only changes the collider layer while this is "1".
    /// </summary>
    string CallID = "1";
    ModelDatas thismodels;
    /// <summary>
    /// Comma-separated weapon names from the config. The first one is the starting weapon. Mixed
    /// mode picks from the whole list, and each HP stage appends one more.
    /// </summary>
    string[] weaS;
    /// <summary>
    /// Attack mode restored after every attack. HP stages switch it to Mixed for good.
    /// </summary>
    AttackType DefaAttType;
    public string ThisActionID { get; set; }
    Rigidbody ThisRigid;
    /// <summary>
    /// Delay before Reado runs after death. The explode paths set it to 0 so cleanup starts at
    /// once.
    /// </summary>
    float DeathReadTimer;
    ///////////Stage//////////
    float[] StageConds;
    /// <summary>
    /// Index of the next stage threshold in StageConds. It only goes up, by one per stage passed.
    /// </summary>
    int StageIndex;
    /// <summary>
    /// Weapon names to append, one per stage, in the same order as StageConds.
    /// </summary>
    string[] StageNWs;

    /// <summary>
    /// Money-drop counts used in Death. They are forced to 1 when IsBread is set before SetData.
    /// </summary>
    int Value;
    int Value2;
    ////////////////////////
    public SmallClose onSmallClose { get; set; }
    /// <summary>
    /// State machine value. DeadBody is terminal because SetStatus refuses to change it once set.
    /// </summary>
    public EnemyStatus Estatus = EnemyStatus.Null;
    /// <summary>
    /// Makes a corpse turn off a wall only on its first side-on contact.
    /// </summary>
    bool isecond;
    /// <summary>
    /// Last object that damaged this living enemy through DeadBodyBounce, so the same object cannot
    /// deal that damage twice in a row.
    /// </summary>
    GameObject Triobj;
    public ModelsAnimaCon AnimaCon { get; set; }
    public bool IsDrilling { get; set; }
    public bool IsBoss { get; set; }
    public Vector3 _RotaDir { get; set; }
    /// <summary>
    /// Spawner this unit came from. Reado removes this unit from its Litbrother list, and a
    /// non-null value blocks BossDrops_Fun.
    /// </summary>
    public EnemyClass BreadEnemy { get; set; }

    /// <summary>
    /// Must be set before SetData, which reads it to force Value and Value2 to 1.
    /// </summary>
    public bool IsBread { get; set; }
    NavMeshAgent navMeshAgent;
    /// <summary>
    /// Set true by Nav_SetStop and cleared when Nav_SetDestination sets a real destination.
    /// </summary>
    bool Nav_GetStop { get; set; }
    ///////////////
    #region 导航

    public void SetData(EnemyCfg edc)
    {
        // A null config builds the default model and reads call config "1"; every stat then keeps
        // its inspector or previous value.
        if (edc != null)
        {
            basicData.ID = edc.ID;


            // Base HP times the global HP factor, rounded. For example, 10 × 1.3 gives 13.
            basicData.HP = HP = Mathf.RoundToInt(edc.HP * GlobalDatas.Instance.AllProblem_Str.HPfactor_mod);

            // ATK is left unscaled while the saved "Close" value is 1 or less. After that it is
            // multiplied by Atk_mod.
            basicData.ATK = ATK = PlayerPrefs.GetInt("Close") <= 1 ? (float)edc.ATK : (float)edc.ATK * GlobalDatas.Instance.AllProblem_Str.Atk_mod;

            // Bosses keep their raw CD. Others are scaled by Flowlines_mod and floored at 0.001,
            // so the cooldown never reaches 0 or goes negative.
            basicData.CD = CD = (edc.IsBossObj) ? (float)edc.CD : Mathf.Max((float)edc.CD * GlobalDatas.Instance.AllProblem_Str.Flowlines_mod, 0.001f);
               
                
           
            Value = (IsBread) ? 1 : edc.Value;

            Value2 = (IsBread) ? 1 : edc.Value2;

            // Speed comes from CD. CD 3 gives 5. Below 3 it is 5 + (3 − CD) × 2, so CD 1 gives 9.
            // Above 3 it is max(1, CD / 2), so CD 8 gives 4. Nav_Speed(float) repeats the same
            // formula.
            if (CD != 3)
            {
                if (CD < 3)
                {
                    basicData.Speed = Speed = 5f + Mathf.Abs(3 - CD) * 2f;
                }
                else
                {
                    basicData.Speed = Speed = Mathf.Max(1f, CD / 2f);
                }
            }
            else
            {
                basicData.Speed = Speed = 5;
            }


            MoveDirection = (float)edc.MoveDirection;

            AttackArea = (float)edc.AttackArea;

            DeathReadTimer = (float)edc.DeathRead;

            IsDrilling = edc.IsDrilling;

            IsBoss = edc.IsBossObj;

            // Enum.Parse throws on any config string that does not match an AttackType name, and
            // the same holds for the other parsed enums below.
            DefaAttType = (AttackType)Enum.Parse(typeof(AttackType), edc.AttackType);

            attackType = DefaAttType;

            enemyType = (EnemyType)Enum.Parse(typeof(EnemyType), edc.EnemyType);

            StageID = edc.Stage;

            ThisActionID = edc.Action;

            // EnemyAction is added in AwakeDo, so this lookup depends on AwakeDo having run first.
            transform.GetComponent<EnemyAction>().SetValue(CfgController.Instance.ReadAction(edc.Action).Value);

            string[] acs = CfgController.Instance.ReadAction(edc.Action).Actions.Trim().Split(',');

            eaction = new Eaction[acs.Length];

            for (int i = 0; i < acs.Length; i++)
            {
                eaction[i] = (Eaction)Enum.Parse(typeof(Eaction), acs[i]);
            }


            // Only the first weapon is equipped now; the whole array is kept for Mixed mode and
            // for HP stages.
            weaS = edc.WeaponType.Trim().Split(',');

            EnemyWeapon = (WeaponType)Enum.Parse(typeof(WeaponType), weaS[0]);

            BulletID = edc.BulletID;

            insEffect = (InsEffect)Enum.Parse(typeof(InsEffect), edc.InsEffect);

            InsEffect_Fun(insEffect);

            destroyType = (DestroyType)Enum.Parse(typeof(DestroyType), edc.DestroyType);

            // Fills thismodels through ref. Every later access to thismodels depends on this call,
            // or on the one in the else branch.
            InsModels(false, edc.Models.Trim(), ref thismodels);


            CallID = edc.CallCfgID;//允许召唤

            transform.GetComponent<EnemyBreeding>().SetData(CfgController.Instance.ReadCall(edc.CallCfgID));

            // AttackArea is passed after its config value is set but before any elite scaling
            // below.
            AreaObj = AreaExpand(edc.Buff, AttackArea);
        }
        else
        {
            InsModels(true, "", ref thismodels);
            transform.GetComponent<EnemyBreeding>().SetData(CfgController.Instance.ReadCall("1"));
        }






        AnimaCon = thismodels.GetComponentInChildren<ModelsAnimaCon>();

        // The model's mass is the default. Bosses override it with 20 and elites with 15. Mass
        // decides who is knocked back in Bounce and how far BouncePower launches the unit.
        ThisRigid.mass = thismodels.GetComponent<ModelDatas>().Mass;

        Nav_Speed();

        // The slider is created with the HP at this point. The boss and elite branches then reset
        // its value and maxValue to the adjusted HP.
        MyHPslider = GlobalDatas.Instance.InsSlider(HP, thismodels.GetComponent<ModelDatas>().HPsliderPoint, Vector3.zero).GetComponent<SliderCon>();
        MyHPslider.ThisText.color = new Color(1, 0.2f, 0);
        // "NULL", in any letter case, means no buff. Otherwise the slider text shows the buff's
        // description.
        if (edc != null && edc.Buff.ToUpper() != "NULL")
        {
            MyHPslider.ThisText.text = CfgController.Instance.ReadBuffArea(edc.Buff).Description;
        }

        transform.GetComponentInChildren<LockY>().SetTarget(transform);


        ///Boss单位参数调整
        if (IsBoss)
        {
            // Boss HP is recomputed from the raw config HP, not the factor-scaled value, using
            // integer division. Close 9 gives max(4, 9) / 4 = 2, so HP doubles; any Close up to 7
            // gives ×1.
            ExVal = 3;
            basicData.HP = HP = edc.HP * (Mathf.Max(4, PlayerPrefs.GetInt("Close")) / 4);
            transform.localScale *= ExVal;
            GlobalDatas.Instance.EffectSize_Fun(Mark, ExVal);
            ThisRigid.mass = 20;
            thismodels.GetComponent<ModelDatas>().ModleStroke(true);
            MyHPslider.transform.localScale = transform.localScale;
            MyHPslider.ThisSlider.value = MyHPslider.ThisSlider.maxValue = basicData.HP;
        }
        else//精英怪参数调整
        {
            // Random.Range(1, 101) returns 1–100, and the test is strictly less than. So Eliteodds
            // 30 passes on 1–29, which is a 29% chance.
            Eliteodds = (float)onSmallClose.Mdatas.Eliteodds;
            if (UnityEngine.Random.Range(1, 101) < Eliteodds)
            {
                string[] sts = onSmallClose.Mdatas.ExVal.GetSplit_Fun(',');
                // ExVal is drawn between the first and last comma entries and is never below 1.
                // For example, "1.2,2" gives a value from 1.2 to 2.
                ExVal = Mathf.Max(UnityEngine.Random.Range(float.Parse(sts[0]), float.Parse(sts[sts.Length - 1])), 1);
                transform.localScale *= ExVal;
                GlobalDatas.Instance.EffectSize_Fun(Mark, ExVal);
                ThisRigid.mass = 15;
                thismodels.GetComponent<ModelDatas>().ModleStroke(true);

                // Elite HP is doubled after the HP factor has been applied. The slider's max is
                // reset so the bar starts full.
                HP = basicData.HP *= 2;
                MyHPslider.ThisSlider.value = MyHPslider.ThisSlider.maxValue = HP;

                ATK = basicData.ATK = Mathf.Round(basicData.ATK * ExVal);
                // The cooldown is divided by ExVal and rounded, then speed is derived from it. For
                // example, CD 2 and ExVal 1.5 give 1.33, which rounds to 1, so speed is 9.
                Nav_Speed(Mathf.Round(basicData.CD / ExVal));
                MyHPslider.transform.localScale = transform.localScale;
                AttackArea *= ExVal;
            }
            else
            {
                // Ordinary units also go through Nav_Speed, which applies Speed to the agent and
                // finds Target.
                Nav_Speed(basicData.CD);
            }
        }



        #region 按量增加
        // Units flagged with ArmorOF get a shield. While it exists, default-state hits lower its
        // durability instead of HP.
        if (edc != null && edc.ArmorOF)
        {
            InsArmor();
        }
        #endregion
        //枪械怪攻击起始点更近距离
        if (attackType == AttackType.Gun)
        {
            Vector3 attp_v3 = transform.GetComponent<Collider>().bounds.center;
            attp_v3.y = transform.GetComponent<Collider>().bounds.min.y + Mathf.Max((float)CfgController.Instance.ReadEBullet(BulletID).BulletSize * ExVal / 2, 1);
            AttackPoint.position = attp_v3;
        }
        else if(attackType == AttackType.Sword)
        {
            AttackPoint.position = transform.GetComponent<Collider>().bounds.center;
        }

        // When IsReData is set, the weapon object for the starting weapon is built ahead of the
        // first attack.
        if (GlobalDatas.Instance.IsReData)
        {
            SelectAttackObj(EnemyWeapon);
        }
    }

    #endregion
    #region 状态机/////////////////////

    /// <summary>
    /// 攻击策略
    /// </summary>
    /// <param name="tran">怪物自己</param>
    /// <param name="target">玩家</param>
    public virtual void Move(Transform tran,Transform target)
    {
        // Acts only while the agent is on and the unit is idle (status Null). Any attack, bounce
        // or stall state leaves Move doing nothing.
        if (navMeshAgent.enabled)
        {
            if (Status(EnemyStatus.Null))
            {
                #region 特殊单位

                #region 自爆怪
                // A self-exploding unit starts its fuse as soon as the squared distance falls
                // below AttackArea, skipping the cooldown logic.
                if (EnemyWeapon == WeaponType.OexplodeSword )
                {
                    Vector3 dv3 = tran.position - target.position;
                    if (dv3.sqrMagnitude < AttackArea)
                    {
                        SetStatus(EnemyStatus.Oexplode);
                        return;
                    }
                }
                #endregion
               

             
                #endregion

                #region 导航

            // If no full path exists, the unit wanders one random step instead of idling.
            switch (navMeshAgent.pathStatus)
            {
                    case NavMeshPathStatus.PathInvalid:
                    case NavMeshPathStatus.PathPartial:
                    MoveRandom_Fun();
                    break;
                    case NavMeshPathStatus.PathComplete:
                      
                        // At the destination, an expired cooldown restarts with a −0.2 to +0.3 s
                        // jitter and sends the unit to a new point; otherwise the unit stands and
                        // counts down.
                        if (Nav_IsPoint())
                        {
                            if (CD <= 0)
                            {
                                CD = basicData.CD + UnityEngine.Random.Range(-0.2f, 0.3f);
                                SetDesPoint();
                                if (MyHPslider.AttackPre.activeSelf)
                                {
                                    AttackPre(EnemyWeapon, false);//取消锁敌
                                }
                            }
                            else
                            {
                                // Lowered by the fixed time step on every call. Once CD is 1 or
                                // less, AttackPlayer shows the attack warning.
                                CD -= Time.fixedDeltaTime;
                                if (AnimaCon != null)
                                {
                                    AnimaCon.SwitchAnimator("Idle");
                                }
                                Nav_SetStop();


                                // If the countdown ran out on this tick while the target's center
                                // is beyond AttackArea, no shot is fired. The next call sees CD ≤
                                // 0 and moves the unit instead.
                                if (CD <= 0)
                                {
                                    Vector3 Distandv3 = tran.GetComponent<Collider>().bounds.center - target.GetComponent<Collider>().bounds.center;
                                    if (Distandv3.sqrMagnitude > AttackArea)
                                    {
                                        return;
                                    }
                                }
                                // Called on every counting tick. AttackPlayer itself decides
                                // between doing nothing, showing the warning and firing, based on
                                // CD.
                                AttackPlayer(target, EnemyWeapon, Vector3.zero);
                            }
                        }
                        else
                        {
                            if (AnimaCon != null)
                            {
                                AnimaCon.SwitchAnimator("Run");
                            }
                        }
                        break;
                       
                }
                #endregion
            }

        }
    }
    /// <summary>
    /// 移动
    /// </summary>
    public void SetDesPoint()
    {
        // With Speed 0 the unit never moves from here.
        Vector3 v3 = transform.position;

        if (Speed == 0)
        {
            return;
        }

        RaycastHit rayhit;
        Vector3 ranV3 = AllStatic.RanNormal();


        // Sword units step toward the target. Gun units step away once within half of AttackArea
        // in squared terms; for example, AttackArea 16 gives about 2.83 units. In every other case
        // the step is random.
        if (attackType == AttackType.Sword)
        {
            ranV3 = Vector3.Normalize(Target.position - transform.position);
        }
        else if(attackType == AttackType.Gun)
        {
            if((transform.position - Target.position).sqrMagnitude <= AttackArea / 2)
            {
                ranV3 = Vector3.Normalize(transform.position - Target.position);
            }
        }


        // Only signs are used. A direction of (0.6, 0, −0.8) with MoveDirection 2 moves the point
        // by (+2, 0, −2).
        v3.x += ranV3.x == 0 ? 0 : (ranV3.x > 0 ? MoveDirection : -MoveDirection);
        v3.z += ranV3.z == 0 ? 0 : (ranV3.z > 0 ? MoveDirection : -MoveDirection);

        // Casts down from 10 units above over 32 units to put the point on the ground. If nothing
        // is hit, the point stays 10 units up.
        v3.y = transform.position.y + 10; 
        
        if (Physics.Raycast(new Ray(v3, Vector3.down), out rayhit, 32))
        {
            v3.y = rayhit.point.y;
        }

        Nav_SetDestination(v3, basicData.Speed);
    }

    /// <summary>
    /// Same as SetDesPoint but always random, used when the path to the current destination is
    /// invalid or partial.
    /// </summary>
    public void MoveRandom_Fun()
    {
        Vector3 v3 = transform.position;

       
        if (Speed == 0)
        {
            return;
        }

        RaycastHit rayhit;
        Vector3 ranV3 = AllStatic.RanNormal();

        v3.x += ranV3.x == 0 ? 0 : (ranV3.x > 0 ? MoveDirection : -MoveDirection);
        v3.z += ranV3.z == 0 ? 0 : (ranV3.z > 0 ? MoveDirection : -MoveDirection);

        v3.y = transform.position.y + 10;

        if (Physics.Raycast(new Ray(v3, Vector3.down), out rayhit, 32))
        {
            v3.y = rayhit.point.y;
        }

        Nav_SetDestination(v3, basicData.Speed);
    }
    #endregion
    #region 主实战部分
    /// <summary>
    /// 弹开 伤害性弹开来源
    /// </summary>
    /// <param name="hit"></param>
    public virtual void Bounce(Transform hit, Color color, Color color2, int atk = 1)
    {
        // Contact damage from a body hitting this enemy. The colliding object must have a
        // Rigidbody, and a PlayerState if it does not get bounced.
        if (!Status(EnemyStatus.DeadBody) )
        {
            // The last statusDatas slot holds Frozen. A frozen non-boss shatters on contact: it
            // dies without being launched and is removed from the wave, then its marker, slider
            // and object are destroyed.
            if(statusDatas[statusDatas.Length - 1].exceptionStatus == ExceptionStatus.Frozen && statusDatas[statusDatas.Length - 1].thisTimer < statusDatas[statusDatas.Length - 1].EndTimer && !IsBoss)
            {
                /////////冰冻状态
                if (statusDatas[statusDatas.Length - 1].IceObj != null)
                {
                    statusDatas[statusDatas.Length - 1].IceObj.GetComponent<ToggleBreak>().SwitchT(statusDatas[statusDatas.Length - 1].IceObj, 2000);
                }
                Death(0, hit, false);
                if (onSmallClose != null)
                {
                    onSmallClose.RemoveEnemy(this.gameObject);
                }
                Destroy(Mark.gameObject);
                Destroy(MyHPslider.gameObject);
                Destroy(gameObject);
                return;
            }
            // These states ignore contact completely, with no sound, knockback or damage.
            switch (Estatus)
            {
                case EnemyStatus.Dash:
                case EnemyStatus.Bounce:
                case EnemyStatus.Jump:
                case EnemyStatus.Fexploed:
                case EnemyStatus.Oexplode:
                case EnemyStatus.RotaToRota:
                    break;
                default:
                    if (EType(EnemyType.PlayFly))
                    {
                        hit.GetComponent<Rigidbody>().AddForce(Vector3.up * 100, ForceMode.Impulse);
                    }
                    GlobalDatas.Instance.PlayEffect(_CollAudio);
                    // The enemy is knocked back only if its mass is at most the hitter's and it is
                    // neither StopBuff nor drilling. Otherwise the hitter is struck instead; for
                    // example, an elite of mass 15 repels a body of mass 10.
                    if (ThisRigid.mass <= hit.GetComponent<Rigidbody>().mass && enemyType != EnemyType.StopBuff && !IsDrilling)
                    {
                        GlobalDatas.Instance.PlayEffect(_BounceAudioes[UnityEngine.Random.Range(0, _BounceAudioes.Length)]);
                        SetStatus(EnemyStatus.Bounce);
                        BouncePower(hit, 4);
                        // Being knocked back cancels a pending attack warning and restarts the
                        // full cooldown.
                        if (MyHPslider.AttackPre.activeSelf)
                        {
                            CD = basicData.CD;
                            AttackPre(EnemyWeapon, false);
                        }

                    }
                    else//玩家反弹
                    {
                        hit.GetComponent<PlayerState>().AddStruck(transform);
                    }

                    // A shield takes the hit instead of HP, so the Bounce animation and damage
                    // text are also skipped.
                    if (armorSword != null)
                    {
                        armorSword.MinDurable(atk);
                    }
                    else
                    {
                        if(AnimaCon != null)
                        {
                            AnimaCon.SwitchAnimator("Bounce");
                        }
                        // _WTDatas is one shared buffer that is overwritten on every hit before it
                        // is shown.
                        _WTDatas._Contents = atk.ToString();
                        _WTDatas.Fontsize = 53;
                        _WTDatas._TxtColor = color;
                        _WTDatas._OutColor = color2;
                        MinHP(atk, hit, _WTDatas);
                        NotCollider();
                    }
                    break;
            }



        }
    }
    /// <summary>
    /// Same flow as the other Bounce, but the caller supplies the damage text. Dash is not in its
    /// skip list, so a dashing unit still takes contact through this overload.
    /// </summary>
    public virtual void Bounce(Transform hit, int atk,WorldTxtDatas wtds)
    {
        if (!Status(EnemyStatus.DeadBody))
        {
            if (statusDatas[statusDatas.Length - 1].exceptionStatus == ExceptionStatus.Frozen && statusDatas[statusDatas.Length - 1].thisTimer < statusDatas[statusDatas.Length - 1].EndTimer && !IsBoss)
            {
                /////////冰冻状态
                if(statusDatas[statusDatas.Length - 1].IceObj != null)
                {
                    statusDatas[statusDatas.Length - 1].IceObj.GetComponent<ToggleBreak>().SwitchT(statusDatas[statusDatas.Length - 1].IceObj, 2000);
                }
                Death(0, hit, false);
                if (onSmallClose != null)
                {
                    onSmallClose.RemoveEnemy(this.gameObject);
                }
                Destroy(Mark.gameObject );
                Destroy(MyHPslider.gameObject);
                Destroy(gameObject);
                return;
            }
            switch (Estatus)
            {
                case EnemyStatus.Bounce:
                case EnemyStatus.Fexploed:
                case EnemyStatus.Jump:
                case EnemyStatus.Oexplode:
                case EnemyStatus.RotaToRota:
                case EnemyStatus.DeadBody:
                    break;
                default:
                    if (EType(EnemyType.PlayFly))
                    {
                        hit.GetComponent<Rigidbody>().AddForce(Vector3.up * 100, ForceMode.Impulse);
                    }
                    GlobalDatas.Instance.PlayEffect(_CollAudio);
                    if (ThisRigid.mass <= hit.GetComponent<Rigidbody>().mass && enemyType != EnemyType.StopBuff && !IsDrilling)
                    {
                        GlobalDatas.Instance.PlayEffect(_BounceAudioes[UnityEngine.Random.Range(0, _BounceAudioes.Length)]);
                        SetStatus(EnemyStatus.Bounce);
                        BouncePower(hit, 4);
                        if (MyHPslider.AttackPre.activeSelf)
                        {
                            CD = basicData.CD;
                            AttackPre(EnemyWeapon, false);
                        }

                    }
                    else//玩家反弹
                    {
                        hit.GetComponent<PlayerState>().AddStruck(transform);
                    }

                    if (armorSword != null)
                    {
                        armorSword.MinDurable(atk);
                    }
                    else
                    {
                        if (AnimaCon != null)
                        {
                            AnimaCon.SwitchAnimator("Bounce");
                        }
                        MinHP(atk, hit,wtds);
                        NotCollider();
                    }
                    break;
            }





        }
    }
    /// <summary>
    /// 玩家弹力
    /// </summary>
    /// <param name="target"></param>
    public virtual void BouncePower(Transform target, float power)
    {
        // Units in these states keep their own movement and are not launched.
        switch (Estatus)
        {
            case EnemyStatus.DeadBody:
            case EnemyStatus.Dash:
            case EnemyStatus.Melee:
           
            case EnemyStatus.Fexploed:
            case EnemyStatus.Jump:
            case EnemyStatus.Oexplode:
            case EnemyStatus.Drilling:
            case EnemyStatus.RotaToRota:
            case EnemyStatus.Attack:
            case EnemyStatus.Loock:
                return;
            default:
                break;
        }

        // Only ordinary units (ExVal 0) fly, so bosses and elites are never launched here.
        if (ExVal == 0 && enemyType != EnemyType.StopBuff)
        {
            ThisRigid.isKinematic = false;
            ThisRigid.useGravity = false;
            ThisRigid.velocity = Vector3.zero;
            Nav_Exit();
            // Lifts the unit by mass / 8 and launches it away from the source at mass × power.
            // Mass 2 and power 4 give a lift of 0.25 and a speed of 8.
            transform.position = new Vector3(transform.position.x, transform.position.y + ThisRigid.mass / 8, transform.position.z);
            Vector3 v3 = Vector3.Normalize(transform.position - target.position);
            ThisRigid.velocity = v3 * ThisRigid.mass * power;
            // Bounce always sets this status first, so the unit goes into the timed stall; other
            // callers just fall with gravity.
            if (Status(EnemyStatus.Bounce))
            {
                _RotaDir = -v3;

                StartCoroutine(BounFly());
            }
            else
            {
                ThisRigid.useGravity = true;
            }
        }
    }
    /// <summary>
    /// Lets the unit fly for 0.5 s, then freezes it mid-air through StartStall.
    /// </summary>
    IEnumerator BounFly()
    {
        yield return new WaitForSeconds(0.5f);

        StartStall();
    }


    /// <summary>
    /// Corpses only turn off near-vertical surfaces: normal.y rounds to 0, so |y| &lt; 0.5, and the
    /// surface must have a MeshRenderer. Living units are hit by a moving enemy instead.
    /// </summary>
    public virtual void DeadBodyBounce(Transform hit, Vector3 normal)
    {
        if (Status(EnemyStatus.DeadBody))
        {
            if (Mathf.Round(normal.y) == 0)
            {
                if (hit.GetComponent<MeshRenderer>() != null)
                {
                    if (!isecond)
                    {
                        transform.eulerAngles = ReBoundDir(transform, normal);
                        isecond = true;
                    }
                }
            }
        }
        else
        {

            // Takes over the hitter's velocity and half its ATK as integer damage (ATK 7 gives 3),
            // then halves the hitter's speed. The hitter must have EnemyCon and a Rigidbody.
            if (hit.gameObject != Triobj)
            {
                ThisRigid.velocity = hit.GetComponent<Rigidbody>().velocity;
                _WTDatas._Contents = ((int)((hit.GetComponent<EnemyCon>().ATK) / 2)).ToString();
                _WTDatas.Fontsize = 53;
                _WTDatas._TxtColor = Color.white;
                _WTDatas._OutColor = Color.black;
                MinHP((int)(hit.GetComponent<EnemyCon>().ATK / 2), hit,_WTDatas);
                hit.GetComponent<Rigidbody>().velocity /= 2;
                Triobj = hit.gameObject;
            }
        }
    }

  

    #region Nav



    /// <summary>
    /// Returns to idle unless the unit is on standby. It then hands movement back to the agent,
    /// with a kinematic body, and picks a new point if it has already arrived.
    /// </summary>
    public virtual void Nav_Enter()
    {
        if(!Status(EnemyStatus.Standby))
        {
            SetStatus(EnemyStatus.Null);
        }
        
          
        if (navMeshAgent != null)
        {
            ThisRigid.isKinematic = true;
            navMeshAgent.enabled = true;
        }

        if (Nav_IsPoint())
        {
            SetDesPoint();
        }

    }

    /// <summary>
    /// Turns the agent on every time, even when the unit is about to stop.
    /// </summary>
    public virtual void Nav_SetDestination(Vector3 v3, float newspeed)
    {

        navMeshAgent.enabled = true;

        if (AnimaCon != null)
        {
            if(v3 != transform.position)
            {
                AnimaCon.SwitchAnimator("Run");
            }
        }
        // Going to its own position, or being StopBuff, means scanning in place: no turning and a
        // stop.
        if (v3 == transform.position || enemyType == EnemyType.StopBuff)
        {
            #region 原地扫描
            navMeshAgent.angularSpeed = 0;
            Nav_SetStop();
            #endregion
        }
        else
        {

            #region 正常模式
            Nav_GetStop = false;

            // Drilling units do not walk. The Drilling coroutine teleports them to this point.
            if (IsDrilling)
            {
                DrilOutPoint = v3;

                StartCoroutine(Drilling());
            }
            else
            {
                ThisRigid.isKinematic = true;
                navMeshAgent.SetDestination(v3);

                // If the path is longer than max(10, AttackArea / 10), the unit goes the mirrored
                // way instead. Standing at the origin with a target at (12, 0, 0), it heads to
                // (−12, 0, 0).
                if (navMeshAgent.remainingDistance > Mathf.Max(10, AttackArea / 10))
                {
                    navMeshAgent.SetDestination(transform.position - (v3 - transform.position));
                }
                navMeshAgent.angularSpeed = 360;
            }
            #endregion
        }

        // Applied on every path, including the stop paths, so a caller passing 0 (as Oexplode
        // does) leaves the agent at speed 0.
        navMeshAgent.speed = newspeed;

    }
    /// <summary>
    /// Stores newCD as the configured cooldown and derives Speed with the same formula as SetData.
    /// The live CD countdown is left alone.
    /// </summary>
    public virtual void Nav_Speed(float newCD)
    {
        #region 因为本体不搭配攻击/自身CD
        if (newCD != 3)
        {
            if (newCD < 3)
            {
                basicData.Speed = Speed = 5f + Mathf.Abs(3 - newCD) * 2f;
            }
            else
            {
                basicData.Speed = Speed = Mathf.Max(1f, newCD / 2);
            }
        }
        else
        {
            basicData.Speed = Speed = 5;
        }
        #endregion
        basicData.CD = newCD;
        Nav_Speed();
    }
    /// <summary>
    /// Pushes Speed to the agent and, if Target is unset, finds it, preferring an object named
    /// "Idea" over "Player". If neither exists, the exception is swallowed and Target stays null.
    /// </summary>
    public virtual void Nav_Speed()
    {
        if(navMeshAgent != null)
        {
            navMeshAgent.speed = Speed;
        }
        try
        {
            if (Target == null)
            {
                if (GameObject.Find("Idea") == null)
                {
                    Target = GameObject.Find("Player").transform;
                }
                else
                {
                    Target = GameObject.Find("Idea").transform;
                }
            }
        }
        catch (Exception)
        {
                
        }
    }
    /// <summary>
    /// Angular speed is set to 0 so the agent does not fight the tween. The unit turns to the
    /// target's center at its own height over 0.16 s.
    /// </summary>
    public virtual void Nav_Loot(Transform t)
    {
        if(navMeshAgent != null)
        {
            #region 直接注视//
            navMeshAgent.angularSpeed = 0;
            Vector3 v3 = t.GetComponent<Collider>().bounds.center;
            v3.y = transform.position.y;
            transform.DOLookAt(v3, 0.16f);
            #endregion
        }
    }
    /// <summary>
    /// 导航是否到达目标点
    /// </summary>
    /// <returns></returns>
    public virtual bool Nav_IsPoint()
    {
        // Squared distance to the destination, rounded and divided by mean scale, must be at most
        // 1.5. At scale 1, 2.4 rounds to 2 and fails, while 1.4 rounds to 1 and passes. At scale
        // 3, 4.4 gives 4 / 3 and passes. Height difference counts too.
        return Mathf.Round((navMeshAgent.destination - transform.position).sqrMagnitude) / ((transform.localScale.x + transform.localScale.y + transform.localScale.z) / 3)  <= 1.5f;
    }
    /// <summary>
    /// Skips if the destination is already within a squared distance of 3 from the target's center.
    /// Otherwise it aims 70% of the way from its own center to the target's.
    /// </summary>
    public virtual void Nav_ToTarget(float speed)
    {
        if((navMeshAgent.destination -Target.GetComponent<Collider>().bounds.center).sqrMagnitude <= 3)
        {
            return;
        }
        Vector3 dis = (Target.GetComponent<Collider>().bounds.center - transform.GetComponent<Collider>().bounds.center) * 0.7f + transform.GetComponent<Collider>().bounds.center; ;
        Nav_SetDestination(dis, speed);
    }
    public virtual void Nav_Exit()
    {
        if(navMeshAgent != null)
        {
            navMeshAgent.enabled = false;
        }
    }
    /// <summary>
    /// Sets the flag that marks a deliberate stop.
    /// </summary>
    public void Nav_SetStop()
    {
        if (navMeshAgent != null)
        {
            #region 开启先关闭，为了刷新target转向/为了卡住不走
            navMeshAgent.enabled = false;
            navMeshAgent.enabled = true;
            Nav_GetStop = true;
            #endregion
        }

    }

    #endregion
    /// <summary>
    /// 重置
    /// </summary>
    /// <param name="timing"></param>
    /// <returns></returns>
    public IEnumerator Reado(float timing)
    {

        // Runs DeathReadTimer seconds after death. Each risky step, such as the spawner lookup or
        // the destroy effect, is wrapped so a failure does not stop the cleanup.
        yield return new WaitForSeconds(timing);

        transform.GetComponent<EnemyBreeding>().CloseLit();

        SendMessageCenter.SendMessage(E_MessageType.EnemyClearListener);
        if(BreadEnemy != null)
        {
            try
            {
                BreadEnemy.GetComponent<EnemyBreeding>().Litbrother.Remove(transform.GetComponent<EnemyCon>());
            }
            catch (System.Exception)
            {

            }
        }
        try
        {
            // The destroy effect gets the unit's ATK and a scale of max(1, ExVal), so ordinary
            // units get scale 1.
            GameObject obs = InsDestroy_Fun(destroyType);
            obs.GetComponent<ReEffect>().ATK = (int)ATK;
            obs.transform.localScale = Vector3.one * Mathf.Max(1f,ExVal);
        }
        catch (Exception)
        {
        }
        // Keeps only ColliderObj and the model child; every other child, slider anchors and
        // weapons included, is destroyed.
        string[] reSDver = { "ColliderObj" , thismodels.name };
        DesAllChild(transform, reSDver);

        Destroy(transform.GetComponent<EnemyBreeding>());
        // The corpse object is destroyed only when NotCollider has moved ColliderObj to layer 14.
        // Otherwise it stays in the scene.
        if (transform.Find(reSDver[0]).gameObject.layer == 14)
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Must run before SetData: it fetches AttackPoint, the agent and the Rigidbody and adds
    /// EnemyAction, all of which SetData uses without checks.
    /// </summary>
    public virtual void AwakeDo()
    {
        AttackPoint = this.transform.GetChild(0);
        // Adds 0–0.3 s of jitter. A later SetData with a real config overwrites both values.
        CD = basicData.CD += UnityEngine.Random.Range(0f, 0.3f);
        navMeshAgent = transform.GetComponentInChildren<NavMeshAgent>();
        ThisRigid = transform.GetComponent<Rigidbody>();
        ThisRigid.isKinematic = false;


        gameObject.AddComponent<EnemyAction>();



        #region 状态机赋值/数量为状态机类型的最大长度

        // Each status slot gets its own object. Bounce and AddExStatus read these slots and assume
        // they are never null.
        for (int i = 0; i < statusDatas.Length; i++)
        {
            statusDatas[i] = new EnemyException();

        }
        #endregion

        _WTDatas.Default();
    }
    /// <summary>
    /// Once set, later hits stop lengthening the stall.
    /// </summary>
    bool IsMax { get; set; }
    float endtimer;
    float stalltimer;
    /// <summary>
    /// Holds the unit still in the air for 0.4–0.6 s. Hits can extend this hold, but only until
    /// endtimer, 1 s after the start.
    /// </summary>
    public virtual void StartStall()
    {
        stalltimer = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.4f, 0.6f);
        endtimer = Time.timeSinceLevelLoad + 1;
        IsMax = false;
        ThisRigid.velocity = Vector3.zero;
        ThisRigid.useGravity = false;
        SetStatus(EnemyStatus.Stalling);

    }
    public virtual void Stalling()
    {
        // When the hold ends, gravity comes back and the unit moves to StallingEnd.
        if (Time.timeSinceLevelLoad >= stalltimer)
        {
            ThisRigid.useGravity = true;
            SetStatus(EnemyStatus.StallingEnd);
        }
    }
    public virtual void StallingEnd()
    {
        // A hit during StallingEnd can push stalltimer past now again, which puts the unit back
        // into a frozen hang.
        if (Time.timeSinceLevelLoad < stalltimer)
        {
            ThisRigid.useGravity = false;
            ThisRigid.velocity = Vector3.zero;
        }
        else
        {


            if (!ThisRigid.useGravity)
            {
                ThisRigid.isKinematic = false;
                ThisRigid.useGravity = true;
            }
            else
            {
                // Re-enters navigation once more than 1 s has passed since endtimer, which is more
                // than 2 s after StartStall.
                if (Time.timeSinceLevelLoad - endtimer > 1)
                {
                    Nav_Enter();
                }
            }
        }
    }
    #endregion

    #region 基础状态
    /// <summary>
    /// Shield created by InsArmor. While non-null, Bounce and default-state Hit calls damage the
    /// shield instead of HP.
    /// </summary>
    SwordCon armorSword;



    #endregion

    /// <summary>
    /// 扣血
    /// </summary>
    /// <param name="atk">攻击</param>
    /// <param name="expoint">附加攻击来源点</param>
    public void MinHP(int atk, Transform expoint,WorldTxtDatas wtds)
    {
        // Every HP loss goes through here and is gated by EntMinHP. Death is always called
        // afterwards; with HP still above 0, it only checks HP stages.
        if (EntMinHP())
        {

            if (!Status(EnemyStatus.Drilling))
            {
                StartCoroutine( thismodels.GetComponent<ModelDatas>().WhiteMaterial());
            }
            HP -= atk;
            GlobalDatas.Instance.PlayEffect(HitAudio);

            MyHPslider.ThisSlider.value = HP;

            GlobalDatas.Instance.InsWorldTxtUP_Fun(wtds, transform.position);

            // A missing source means no launch, because Death uses expoint's forward direction
            // only when Isbounce is true.
            if (expoint == null)
            {
                Death(HP, null, false);
            }
            else
            {
                Death(HP, expoint, true);
            }

        }
    }
    /// <summary>
    /// 对象实体状态下的血量减损
    /// </summary>
    /// <returns></returns>
    bool EntMinHP()
    {
        // StopBuff units only take damage in the last second of their cooldown (CD ≤ 1). At other
        // times they show the 无效 text and return to idle.
        if(enemyType == EnemyType.StopBuff)
        {
            if (CD <= 1)
            {
                return true;
            }
            else
            {
                SetStatus(EnemyStatus.Null);
                _WTDatas._Contents = "无效";
                _WTDatas.Fontsize = 42;
                _WTDatas._TxtColor = Color.white;
                _WTDatas._OutColor = Color.black;
                GlobalDatas.Instance.InsWorldTxtUP_Fun(_WTDatas, transform.position);
                return false;
            }
           
        }

        // Exploding or dead units are immune, and so is any unit within 0.1 s of InsTimer.
        if (Status(EnemyStatus.Oexplode) || Status(EnemyStatus.Fexploed) || Status(EnemyStatus.DeadBody))
        {
            return false;

        }
        if(Time.timeSinceLevelLoad < InsTimer + 0.1f)
        {
            return false;
        }
        return true;
    }
    #region 原状态
    Vector3 _meleePoint;
    Vector3 _loockPoint;

   
    /// <summary>
    /// End time for the current dash, set to 3 s after entering Dash.
    /// </summary>
    [NonSerialized] public float dashTimer = 2;
    /// <summary>
    /// Dash push strength. It starts at 0.1 and rises by 0.1 per Dashing call up to 2.5.
    /// </summary>
    float Dspeed = 1;
    #region 斩地刀
    public void Dashing()
    {
        // When the dash time runs out, the blade is hidden and the unit goes back to the agent
        // with a kinematic body, then picks a new point.
        if (Time.timeSinceLevelLoad >= dashTimer)
        {
            dashSword.SetActive(false);
         
            SetStatus(EnemyStatus.Null);
                
            navMeshAgent.enabled = true;
            ThisRigid.velocity = Vector3.zero;
            ThisRigid.isKinematic = true;
            SetDesPoint();

        }
        else
        {
            if (AnimaCon != null)
            {
                AnimaCon.SwitchAnimator("Run");
            }
            // VelocityChange adds to the current velocity on every call, so the dash keeps
            // speeding up as Dspeed grows.
            ThisRigid.AddForce( transform.forward * Dspeed,ForceMode.VelocityChange);
            Dspeed = Mathf.Min(Dspeed + 0.1f, 2.5f);
        }

    }
    /// <summary>
    /// Ends a dash early. SetDesPoint's Nav_SetDestination turns the agent back on.
    /// </summary>
    public void HitWall()
    {
        dashSword.SetActive(false);
        ThisRigid.velocity = Vector3.zero;
        SetDesPoint();
        SetStatus(EnemyStatus.Null);
    }
    /// <summary>
    /// The facing is turned off the wall, and the old velocity is put back at half strength. The
    /// new facing steers the next Dashing pushes.
    /// </summary>
    public void DashBoundWall(Vector3 normal)
    {
        
       Vector3 v3 = ThisRigid.velocity;
        ThisRigid.velocity = Vector3.zero;
        transform.eulerAngles = ReBoundDir(transform, normal);
        ThisRigid.velocity = v3 * 0.5f;
    }



    #endregion

    #region 盾怪
    /// <summary>
    /// Creates the shield only once; later calls return null. Its durability maximum is the unit's
    /// configured HP.
    /// </summary>
    public virtual GameObject InsArmor()
    {
        if (armorSword == null)
        {
            GameObject re = Instantiate(Resources.Load<GameObject>("GamePrefabs/QXPrefab/" + WeaponType.BigShieldSword.ToString()), transform, false);
            re.transform.localPosition = new Vector3(0, 1, 0);
            armorSword = re.GetComponent<SwordCon>();
            armorSword.enemyClass = this;
            armorSword.MaxVal = basicData.HP;
            return re;

        }
        else
        {
            return null;
        }
    }
    #endregion

    #region 恐怖牙齿
    /// <summary>
    /// Gets the weapon named after EnemyWeapon from the pool on first use and keeps reusing that
    /// one object after that.
    /// </summary>
    void Sting()//0.4s
    {

        if(stingSword == null)
        {
            GameObject re = ObjectPool.instance.Get("QXPrefab/" + EnemyWeapon.ToString(), transform.position, Quaternion.identity);
            re.transform.parent = AttackPoint;
            re.transform.localPosition = Vector3.zero;
            re.transform.localEulerAngles = Vector3.zero;
            re.transform.localScale = Vector3.one;
            stingSword = re;
            re.GetComponent<SwordCon>().enemyClass = this;
        }
        else
        {
            if (!stingSword.activeSelf )
            {
                stingSword.SetActive(true);
            }
        }           
    }
    #endregion

    #region 破铁尖牙
    public void Meleeing()
    {
        // Only strikes after reaching _meleePoint, or if SetStatus chose to strike in place.
        if (_meleePoint == this.transform.position || Nav_IsPoint())
        {
            Nav_SetStop();
            if(AnimaCon != null)
            {
                AnimaCon.SwitchAnimator("Attack");
            }

            if (meleeSword == null)
            {
                GameObject re = ObjectPool.instance.Get("QXPrefab/" + WeaponType.MeleeSword.ToString(), transform.position, Quaternion.identity);
                re.transform.parent = AttackPoint;
                re.transform.localPosition = new Vector3(0, 0,1);
                re.transform.localEulerAngles = Vector3.zero;
                re.transform.localScale = Vector3.one;
                meleeSword = re;
                meleeSword.GetComponent<SwordCon>().enemyClass = this;
                GlobalDatas.Instance.EffectSize_Fun(meleeSword.transform, transform.localScale.x);
            }
            else
            {
                // If the blade is already out, no second return coroutine starts, so there is one
                // swing per activation.
                if (!meleeSword.activeSelf)
                {
                    meleeSword.SetActive(true);
                }
                else
                {
                    return;
                }
            }


            StartCoroutine(MeleeBack_Fun());
        }
    }
    /// <summary>
    /// After 0.2 s, if still in Melee, the blade is hidden. Random.Range(0, dex) gives 0 to dex −
    /// 1, so an ordinary unit swings again with 1/2 chance and a boss (dex 3) with 2/3 chance.
    /// Otherwise it moves to back-swing.
    /// </summary>
    IEnumerator MeleeBack_Fun()
    {
        yield return new WaitForSeconds(0.2f);

        // Setting Melee again picks a fresh strike point next to the target.
        if (Status(EnemyStatus.Melee))
        {
            meleeSword.SetActive(false);
            int dex = 2;
            dex = (IsBoss) ? dex + 1 : dex;
            if(UnityEngine.Random.Range(0,dex) > 0)
            {
                
                SetStatus(EnemyStatus.Melee);
            }
            else
            {
                
                SetStatus(EnemyStatus.BackSwking);
            }
        }
    }
    #endregion

    #region 轰击炳
    /// <summary>
    /// Same approach-then-strike flow as Meleeing, using the LoockSword blade.
    /// </summary>
    public void Loocking()
    {
        if (_loockPoint == this.transform.position || Nav_IsPoint())
        {
            Nav_SetStop();
            if(AnimaCon != null)
            {
                AnimaCon.SwitchAnimator("Attack");
            }

            if (loockSword == null)
            {
                GameObject re = ObjectPool.instance.Get("QXPrefab/" + WeaponType.LoockSword.ToString(), transform.position, Quaternion.identity);
                re.transform.parent = AttackPoint;
                re.transform.localPosition = new Vector3(0, 0, 1);
                re.transform.localEulerAngles = Vector3.zero;
                re.transform.localScale = Vector3.one;
                loockSword = re;
                loockSword.GetComponent<SwordCon>().enemyClass = this;
                GlobalDatas.Instance.EffectSize_Fun(loockSword.transform, transform.localScale.x);
            }
            else
            {
                if (!loockSword.activeSelf)
                {
                    loockSword.SetActive(true);
                }
                else
                {
                    return;
                }
            }


            StartCoroutine(LoockBack_Fun());
        }
    }
    /// <summary>
    /// Unlike Melee, a Loock strike never repeats; it always moves to back-swing.
    /// </summary>
    IEnumerator LoockBack_Fun()
    {
        yield return new WaitForSeconds(0.2f);

        if (Status(EnemyStatus.Loock))
        {
            loockSword.SetActive(false);
            SetStatus(EnemyStatus.BackSwking);
        }
    }
    #endregion
    #region 新试自爆
    /// <summary>
    /// Fuse end time, 1 s after entering Oexplode.
    /// </summary>
    float Oextimer;
    /// <summary>
    /// Dies once the fuse ends, with no delay before Reado.
    /// </summary>
    public void OexplodeIng()
    {
        if (Time.timeSinceLevelLoad >= Oextimer)
        {
            DeathReadTimer = 0;
            Death(0, null, false);
        }
    }
    #endregion
    #region 自爆一
    /// <summary>
    /// Once within 1 unit (squared ≤ 1) of the locked point, the unit stops and dies at once.
    /// Before that, it charges 0.5 units per call after the 1 s windup.
    /// </summary>
    public void FexplodeIng()
    {

        if ((transform.position - _fexplodePoint).sqrMagnitude <= 1)
        {
            ISFexp = false;
            transform.DOMove(transform.position, 0);
            DeathReadTimer = 0;
            Death(0, null, false);
        }
        else
        {
            if (ISFexp)
            {
                transform.Translate(Vector3.forward * 0.5f);
            }
        }
    }
    /// <summary>
    /// Target position locked at the start of the windup and flattened to the unit's own height.
    /// </summary>
    Vector3 _fexplodePoint;  //位置  breakPoint  
    /// <summary>
    /// Set only after the 1 s windup, so the charge cannot start earlier.
    /// </summary>
    bool ISFexp;
    /// <summary>
    /// Shows the warning, turns off navigation, marks the locked point and faces it. After 1 s it
    /// faces the point again and enables the charge.
    /// </summary>
    IEnumerator FexplodeingPre_Fun()
    {

        MyHPslider.AttackPre.SetActive(true);
        AnimaCon.SwitchAnimator("Idle");
        Nav_Exit();
        _fexplodePoint = Target.position;
        _fexplodePoint.y = transform.position.y;
        Transform tran = GlobalDatas.Instance.AttackPointTips_Fun(_fexplodePoint, 2, Color.red);
        GlobalDatas.Instance.EffectSize_Fun(tran, transform.localScale.x);
        transform.LookAt(_fexplodePoint);

        ThisRigid.isKinematic = true;
        yield return new WaitForSeconds(1);
        transform.LookAt(_fexplodePoint);
        ThisRigid.isKinematic = true;
        ISFexp = true;
    }
    #endregion
    #region 跳跃斩
    /// <summary>
    /// JDpoint must already be set by Jump_Attack_Pre, which runs during the attack warning.
    /// JDistance keeps the squared starting distance for Jumping's pitch.
    /// </summary>
    private void Jump()
    {
        SetStatus(EnemyStatus.Jump);

        JDistance = (transform.position - JDpoint).sqrMagnitude;
        Nav_Exit();
        ThisRigid.isKinematic = false;
        ThisRigid.useGravity = false;
        // A small lift clears the ground before moving without gravity.
        transform.position = new Vector3(transform.position.x, transform.position.y + 0.3f, transform.position.z);
        if (jumpSword == null)
        {
            GameObject re = ObjectPool.instance.Get("QXPrefab/" + EnemyWeapon.ToString(), transform.position, Quaternion.identity);
            re.transform.parent = AttackPoint;
            re.transform.position = transform.GetComponent<Collider>().bounds.center;
            re.transform.position = new Vector3(re.transform.position.x, re.transform.position.y - 0.5f, re.transform.position.z);
            re.transform.localEulerAngles = Vector3.zero;
            re.transform.localScale = Vector3.one;
            jumpSword = re;
            re.GetComponent<SwordCon>().enemyClass = this;
        }
        else
        {
            jumpSword.SetActive(true);
        }
    }
    public void Jumping()
    {

        transform.LookAt(JDpoint);
        // Pitch eases off as the squared-distance ratio drops. At the start the ratio is 1, giving
        // 90°, which is clamped to 42° nose-up; at a ratio of 0.2 it is 18°.
        float disangle = Mathf.Min(1, (transform.position - JDpoint).sqrMagnitude / JDistance) * 90;
        transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-disangle, -(90 - 48), +(90 - 48)), 0, 0);
        float distanceSquared = (transform.position - JDpoint).sqrMagnitude;

        // The step is min(0.5, squared distance), so within about 0.7 units the steps shrink; a
        // squared distance of 0.3 gives a step of 0.3.
        transform.Translate(Vector3.forward * Mathf.Min(0.5f, distanceSquared));

        // Landing counts as within 1 unit. The unit then goes back to idle navigation.
        if ((transform.position - JDpoint).sqrMagnitude < 1)
        {
            SetStatus(EnemyStatus.Null);
            Nav_Enter();
        }
    }

    public void CloseJumping()
    {
        jumpSword.SetActive(false);
    }
    /// <summary>
    /// 跳跃拟用点
    /// </summary>
    Vector3 JDpoint;
    /// <summary>
    /// Squared distance to JDpoint when the jump started, used as the divisor in Jumping.
    /// </summary>
    float JDistance;
    #endregion

    #region 地钻/坦克给玩家用
    /// <summary>
    /// Exit point set by Nav_SetDestination before drilling starts.
    /// </summary>
    Vector3 DrilOutPoint;
    /// <summary>
    /// After 1 s underground, still Drilling, the unit is deactivated and DrilingTimer is started
    /// with 1. The rest of this step still runs after SetActive(false).
    /// </summary>
    public IEnumerator Drilling()
    {
        SetStatus(EnemyStatus.Drilling);
        AnimaCon.SwitchAnimator("Drilling");
        yield return new WaitForSeconds(1);
        if (Status(EnemyStatus.Drilling))
        {
            transform.GetComponentInChildren<DrilingTimer>().StartREdrilling(1);
            gameObject.SetActive(false);
            // Weapon names ending in "n" (the …Gun types) come up at the planned point. Sword
            // units come up within ±1 unit of the target on x and z.
            if (EnemyWeapon.ToString().Substring(EnemyWeapon.ToString().Length - 1, 1) == "n")//枪
            {
                transform.position = DrilOutPoint;
            }
            else if (attackType == AttackType.Sword)
            {
                transform.position = Target.position;
                transform.position += new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-1f, 1f));
            }
            Transform tran = GlobalDatas.Instance.AttackPointTips_Fun(transform.position, 1, Color.red);
            GlobalDatas.Instance.EffectSize_Fun(tran, transform.localScale.x / 2);


            tran.position = new Vector3(tran.position.x, transform.position.y, tran.position.z);
        }
    }

    #endregion



    /// <summary>
    /// Chases at max(Speed / 5, 2) while spinning for X seconds, then stops and goes to back-swing.
    /// Any exception after the wait is swallowed.
    /// </summary>
    public virtual IEnumerator RotaToRota(float X)
    {
        Nav_ToTarget(Mathf.Max(basicData.Speed / 5,2));
        AnimaCon.SwitchAnimator("RotaToRota");
        // The spin blade is loaded from Resources once and then reused, rescaled to the current
        // size each time.
        if (rotatorotaSword == null)
        {
            rotatorotaSword = Instantiate(Resources.Load<GameObject>("GamePrefabs/QXPrefab/" + WeaponType.RotaToRotaSword.ToString()), AttackPoint, false);
            rotatorotaSword.transform.position = transform.GetComponent<Collider>().bounds.center;
            rotatorotaSword.GetComponent<SwordCon>().enemyClass = this;
            GlobalDatas.Instance.EffectSize_Fun(rotatorotaSword.transform, transform.localScale.x);
        }
        else
        {
            GlobalDatas.Instance.EffectSize_Fun(rotatorotaSword.transform, transform.localScale.x);
            rotatorotaSword.SetActive(true);
        }

        yield return new WaitForSeconds(X);
        try
        {
            Nav_SetStop();
            AnimaCon.SwitchAnimator("Idle");
            SetStatus(EnemyStatus.BackSwking);
            rotatorotaSword.SetActive(false);
        }
        catch (Exception)
        {
        }
    }

    #region 攻击前摇锁敌
    /// <summary>
    /// 攻击前摇
    /// </summary>
    /// <param name="type"></param>
    /// <param name="Ison"></param>
    public void AttackPre(WeaponType type, bool Ison)
    {
        // On: shows the warning marker. Dash weapons stop and show their preview, and the jump
        // weapon picks its landing point from Target. Other weapons only show the marker.
        if (Ison)
        {
            MyHPslider.AttackPre.SetActive(true);
            switch (type)
            {

                case WeaponType.PistolGun:
                case WeaponType.ShotGun:
                case WeaponType.TenGun:
                case WeaponType.EightGun:
                case WeaponType.ShotRandomGun:
                case WeaponType.JetFlamesGun:
                case WeaponType.RoJetFlamesGun:
                case WeaponType.BigShieldSword:
                case WeaponType.StingSword:
                case WeaponType.OexplodeSword:
                case WeaponType.MeleeSword:
                case WeaponType.FexplodeSword:
                    break;
                case WeaponType.BreakoutSword:
                case WeaponType.ConBreakoutSword:
                    Nav_SetStop();
                    Dash_Attack_Pre(ref effects, type);
                    break;
                case WeaponType.JumpSword:
                    Jump_Attack_Pre(ref navMeshAgent, Target.position, ref JDpoint);
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Off: hides the marker and restores agent speed if it was zeroed.
            MyHPslider.AttackPre.SetActive(false);
            if (navMeshAgent != null)
            {
                if (navMeshAgent.speed == 0)
                {
                    Nav_Speed();
                }
            }

            foreach (KeyValuePair<WeaponType, GameObject> kv in effects)
            {
                if (kv.Value.activeSelf)
                {
                    // Every active preview is hidden except the self-explode preview, which stays
                    // until the unit is a corpse.
                    if (kv.Value.name != "OexplodeSword_Pre(Clone)" || Status(EnemyStatus.DeadBody))
                    {
                        kv.Value.SetActive(false);

                    }
                }
            }
        }


       


    }

    #endregion

    /// <summary>
    /// Preview effect objects keyed by weapon type. They are passed by ref to the preview helpers
    /// and hidden by AttackPre(…, false).
    /// </summary>
    Dictionary<WeaponType, GameObject> effects = new Dictionary<WeaponType, GameObject>();

    /// <summary>
    /// 按照type查找对应物体攻击
    /// </summary>
    /// <param name="type"></param>
    public void SelectAttackObj(WeaponType type)
    {
        // The last three letters of the name decide: "Gun" builds the gun; otherwise the matching
        // sword field is filled through ReSword. Shield and explode types build nothing here.
        string type2 = type.ToString().Substring(type.ToString().Length - 3, 3);
        weaponDatas.parent = AttackPoint;
        weaponDatas.wt = type;
        weaponDatas.bulletCfg = CfgController.Instance.ReadEBullet(BulletID);
        if (type2 == "Gun")
        {
            ReGun(weaponDatas);
        }
        else
        {
            switch (type)
            {
                case WeaponType.BreakoutSword:
                case WeaponType.ConBreakoutSword:
                    ReSword(weaponDatas,ref dashSword);
                    break;
                case WeaponType.StingSword:
                    ReSword(weaponDatas, ref stingSword);
                    break;
              
                case WeaponType.MeleeSword:
                    ReSword(weaponDatas, ref meleeSword);
                    break;
                case WeaponType.JumpSword:
                    ReSword(weaponDatas, ref jumpSword);
                    break;
               
                case WeaponType.RotaToRotaSword:
                    ReSword(weaponDatas, ref rotatorotaSword);
                    break;
                case WeaponType.BigShieldSword:
                    break;
                case WeaponType.OexplodeSword:
                    break;
                case WeaponType.FexplodeSword:
                    break;
                default:
                    break;
            }
        }


    }
    /// <summary>
    /// 是否为指定类型
    /// </summary>
    /// <returns></returns>
    public bool EType(EnemyType et)
    {
        // True only when enemyType is exactly et.
        if (enemyType == et)
        {
            return true;
        }
        return false;
    }

    #endregion

    #region 父类行为虚类
    /// <summary>
    /// With CD ≤ 0 it attacks and then sets CD to 0. With CD in (0, 1] it runs the warning window.
    /// With CD above 1 it does nothing.
    /// </summary>
    public override void AttackPlayer(Transform target, WeaponType wt,Vector3 Direction)
    {
        if (CD <= 0)
        {
            SetStatus(EnemyStatus.Attack);

            // weaponDatas is only refilled when it points to another parent. The Gun branch still
            // sets wt every time.
            if(weaponDatas.parent != AttackPoint)
            {
                weaponDatas.parent = AttackPoint;
                weaponDatas.wt = wt;
                weaponDatas.bulletCfg = CfgController.Instance.ReadEBullet(BulletID);
            }
           
           
                if (attackType == AttackType.Gun)
                {
                    weaponDatas.wt = wt;



                    Vector3 attp_v3 = transform.GetComponent<Collider>().bounds.center;
                    // "HURLBULLET" bullets, in any case, fire from the top of the collider; all
                    // others use the same bottom-plus-size height as SetData.
                    if(CfgController.Instance.ReadEBullet(BulletID).BulletType.ToUpper() == "HURLBULLET")//实心枪
                    {
                        attp_v3.y = transform.GetComponent<Collider>().bounds.max.y;
                    }
                    else
                    {
                        attp_v3.y = transform.GetComponent<Collider>().bounds.min.y + Mathf.Max((float)CfgController.Instance.ReadEBullet(BulletID).BulletSize * ExVal / 2, 1);
                    }
                    AttackPoint.position = attp_v3;
                        
                    if (AnimaCon != null)
                    {
                        AnimaCon.SwitchAnimator("Gun");
                    }


                    // In Action status, or with an explicit direction, the gun fires along that
                    // direction; otherwise it fires at the target.
                    if (Status(EnemyStatus.Action) || Direction != Vector3.zero)
                    {
                        GunFire(weaponDatas, Direction);
                        
                       
                    }
                    else
                    {
                        GunFire(weaponDatas,target);
                        
                    }

                }
                else if (attackType == AttackType.Sword)
                {
                    
                    try
                    {
                        AttackPoint.position = transform.GetComponent<Collider>().bounds.center;

                        
                        if (AnimaCon != null)
                        {
                            AnimaCon.SwitchAnimator("Attack");
                        }


                        // Sword weapons mostly fire by switching state, and SetStatus or the
                        // per-status tick method does the actual attack.
                        switch (wt)
                        {
                            case WeaponType.PistolGun:
                            case WeaponType.ShotGun:
                            case WeaponType.TenGun:
                            case WeaponType.EightGun:
                                Debug.Log("近战类型不要选枪");
                                break;
                            case WeaponType.BreakoutSword:
                            case WeaponType.ConBreakoutSword:
                             
                            SetStatus(EnemyStatus.Dash);
                                break;
                            case WeaponType.StingSword:
                                if (AnimaCon != null)
                                {
                                    AnimaCon.SwitchAnimator("Idle");
                                }
                                Sting();//0.4s后消失
                                SetStatus(EnemyStatus.BackSwking);
                                break;
                            case WeaponType.OexplodeSword:
                            case WeaponType.BigShieldSword:
                                SetStatus(EnemyStatus.BackSwking);
                                break;
                            case WeaponType.MeleeSword:
                                SetStatus(EnemyStatus.Melee);
                                break;
                            case WeaponType.LoockSword:
                                SetStatus(EnemyStatus.Loock);
                                break;
                            case WeaponType.FexplodeSword:
                                SetStatus(EnemyStatus.Fexploed);
                                break;
                            case WeaponType.JumpSword:
                                Jump();
                                break;
                            case WeaponType.RotaToRotaSword:
                                SetStatus(EnemyStatus.RotaToRota);
                                break;
                            default:
                                break;
                        }




                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        Time.timeScale = 0;
                    }
                }
                else
                {
                    // Mixed mode: the first attack uses weapon 0, then each attack uses the weapon
                    // chosen at random at the end of the previous one.
                    if (Weaindex == -1)
                    {
                        Weaindex = 0;
                    }


                    // Names ending in "n" are treated as guns and all others as swords.
                    if (weaS[Weaindex].Substring(weaS[Weaindex].Length - 1, 1) == "n")
                    {
                        attackType = AttackType.Gun;
                    }
                    else
                    {
                        attackType = AttackType.Sword;
                    }
                    CD = 0;
                    EnemyWeapon = (WeaponType)Enum.Parse(typeof(WeaponType), weaS[Weaindex]);
                    // Recursive call with a concrete type, so it goes through the Gun or Sword
                    // branch. That call also restores attackType to Mixed and CD to 0.
                    AttackPlayer(target, EnemyWeapon, Vector3.zero);
                    Weaindex = UnityEngine.Random.Range(0, weaS.Length);

                    // EnemyWeapon now names the next weapon, so the next warning shows that one.
                    // The return skips the tail, which the recursive call already ran.
                    EnemyWeapon = (WeaponType)Enum.Parse(typeof(WeaponType), weaS[Weaindex]);
                    return;
                }
            AttackPre(EnemyWeapon, false);

            attackType = DefaAttType;
            CD = 0;

        }
        else//CD状态下
        {
            // During the last second of cooldown, the first call turns on the warning and faces
            // the target. Later calls keep facing it, except for dash and self-explode weapons,
            // which hold their heading. A custom direction disables facing.
            if (CD <= 1)
            {
                if (!MyHPslider.AttackPre.activeSelf)
                {
                    AttackPre(EnemyWeapon, true);

                    if (Direction == Vector3.zero )
                    {
                        if (navMeshAgent != null)
                        {
                            Nav_Loot(target);
                        }
                    }
                }
                else
                {
                    if (Direction != Vector3.zero)//代表有自定义
                    {
                        return;
                    }
                    switch (EnemyWeapon)
                    {
                        case WeaponType.BreakoutSword:
                        case WeaponType.OexplodeSword:
                        case WeaponType.ConBreakoutSword:
                            break;
                        default:
                            if (navMeshAgent != null)
                            {
                                Nav_Loot(target);
                            }
                            break;
                    }
                  
                }
            }

        }
    }
    /// <summary>
    /// Time at which back-swing ends, set by SetStatus.
    /// </summary>
    float backswingt;
    /// <summary>
    /// 后摇
    /// </summary>
    /// <param name="isForced">强制退出</param>
    public override void BackSwing(bool isForced = false)
    {
        // Ends back-swing when the time has passed or when forced by a hit. Speed is restored from
        // basicData, which undoes any change from attack moves.
        if ( Time.timeSinceLevelLoad >= backswingt | isForced)
        {
            SetStatus(EnemyStatus.Null);
            if(AnimaCon != null)
            {
                AnimaCon.SwitchAnimator("Idle");
            }
           

            Speed = basicData.Speed;
            Nav_Speed();
        }
   
    }
    /// <summary>
    /// 是否为某种状态
    /// </summary>
    /// <param name="status"></param>
    /// <returns></returns>
    public override bool Status(EnemyStatus status)
    {
        if (Estatus == status)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 设置为某种状态
    /// 该状态从不可更改为可以更改
    /// </summary>
    /// <param name="status"></param>
    public override void SetStatus(EnemyStatus status)
    {
        
        // A dead unit never changes state again, so every later SetStatus call does nothing.
        if(Estatus == EnemyStatus.DeadBody)
        {
            return;
        }
        Estatus = status;
        switch (status)
        {
            case EnemyStatus.BackSwking:


                if(AnimaCon != null)
                {
                    // Back-swing lasts as long as the current animation, or 0.25 s when there is
                    // no animator.
                    backswingt = Time.timeSinceLevelLoad + AnimaCon.GetAnimaTimer();//当前动作长度
                }
                else
                {
                    backswingt = Time.timeSinceLevelLoad + 0.25f;
                }

                Nav_SetStop();
                break;
           

            case EnemyStatus.Dash:
                // Dash runs for 3 s on physics with the agent off. Dspeed restarts at 0.1 so each
                // dash speeds up from slow.
                dashTimer = Time.timeSinceLevelLoad + 3;
                Nav_Exit();
                ThisRigid.isKinematic = false;
                Dspeed = 0.1f;
                if (dashSword == null)
                {
                    GameObject re = ObjectPool.instance.Get("QXPrefab/" + EnemyWeapon.ToString(), transform.position, Quaternion.identity);
                    re.transform.parent = AttackPoint;
                    re.transform.localPosition = Vector3.zero;
                    re.transform.localEulerAngles = Vector3.zero;
                    re.transform.localScale = Vector3.one;
                    dashSword = re;
                    re.GetComponent<SwordCon>().enemyClass = this;
                    GlobalDatas.Instance.EffectSize_Fun(dashSword.transform, transform.localScale.x);
                }
                else
                {
                    dashSword.SetActive(true);
                }
                break;
            case EnemyStatus.Melee:
                // If the target is within AttackArea (squared), the strike point is 1.3 units
                // short of it on the line from this unit; otherwise the unit strikes where it
                // stands. Self at the origin, target at (3, 0, 0) and AttackArea 16 give (1.7, 0,
                // 0).
                if ((transform.position - Target.position).sqrMagnitude < AttackArea)
                {
                    _meleePoint = Target.position - Vector3.Normalize(Target.position - transform.position) * 1.3f ;
                }
                else
                {
                    _meleePoint = transform.position;
                }
                    Nav_SetDestination(_meleePoint, basicData.Speed);
                break;
            case EnemyStatus.Loock:
                if ((transform.position - Target.position).sqrMagnitude < AttackArea)
                {
                    _loockPoint = Target.position - Vector3.Normalize(Target.position - transform.position) * 1.3f;
                }
                else
                {
                    _loockPoint = transform.position;
                }
                Nav_SetDestination(_loockPoint, basicData.Speed);
                break;
            case EnemyStatus.Fexploed:
                StartCoroutine(FexplodeingPre_Fun());
                break;
            case EnemyStatus.Oexplode:
                // Shows the blast range, stops in place at speed 0 and starts a 1 s fuse that
                // OexplodeIng checks.
                Explode_Attack_Pre();//显示范围
                Nav_SetDestination(transform.position, 0);
                Oextimer = Time.timeSinceLevelLoad + 1;
                break;
            case EnemyStatus.RotaToRota:
                // Spinning lasts a fixed 3 s.
                StartCoroutine(RotaToRota(3));
                break;

            case EnemyStatus.Null:
                break;
            case EnemyStatus.Hit:
                break;
            case EnemyStatus.Bounce:
                break;
            case EnemyStatus.Stalling:
                break;
            case EnemyStatus.StallingEnd:
                break;
            case EnemyStatus.DeadBody:

                break;
            case EnemyStatus.Jump:
                break;
            case EnemyStatus.Standby:
                break;
            case EnemyStatus.Action:
                break;
            case EnemyStatus.Drilling:

                break;
            case EnemyStatus.Attack:
                break;
            case EnemyStatus.Stop:
                break;
            default:
                // Estatus has already been set, so an unlisted status still applies; it only logs.
                Debug.LogError("暂未收录该状态");
                break;
        }

    }
    /// <summary>
    /// 被攻击
    /// </summary>
    /// <param name="atk"></param>
    /// <param name="hit"></param>
    /// <param name="attackType"></param>
    public override void Hit(int atk, Transform hit, AttackType attackType,Color color,Color color2)
    {
        // The response depends on state. Back-swing is cut short and the unit takes damage.
        // Bounce, Melee and stall states take damage straight to HP, bypassing any shield. Dash
        // and explode states are immune and show 无效. Every other state sends the damage to the
        // shield first.
        switch (Estatus)
        {

            case EnemyStatus.BackSwking:
                BackSwing(true);

                _WTDatas._Contents = atk.ToString();
                _WTDatas.Fontsize = 53;
                _WTDatas._TxtColor = color;
                _WTDatas._OutColor = color2;
                MinHP(atk, hit,_WTDatas);
                NotCollider();
                break;

            case EnemyStatus.Bounce:
            case EnemyStatus.Melee:

                _WTDatas._Contents = atk.ToString();
                _WTDatas.Fontsize = 53;
                _WTDatas._TxtColor = color;
                _WTDatas._OutColor = color2;
                MinHP(atk, hit, _WTDatas);
                NotCollider();
                break;
            case EnemyStatus.Stalling:
            case EnemyStatus.StallingEnd:
                // Each hit during a stall adds 0.2 s of hang time until reaching endtimer.
                // Starting 0.5 s after StartStall, three hits reach 1.1 s, and the next sets
                // IsMax.
                if(stalltimer < endtimer && ! IsMax)
                {
                    stalltimer += 0.2f;
                }
                else
                {
                    IsMax = true;
                }




                _WTDatas._Contents = atk.ToString();
                _WTDatas.Fontsize = 53;
                _WTDatas._TxtColor = color;
                _WTDatas._OutColor = color2;
                MinHP(atk, hit, _WTDatas);
                NotCollider();
                // Points _RotaDir toward the hitter's position.
                _RotaDir = Vector3.Normalize(hit.position - transform.position);
                break;

            case EnemyStatus.Dash:
                _WTDatas._Contents = "无效";
                _WTDatas.Fontsize = 42;
                _WTDatas._TxtColor = new Color(1, 1, 1, 1f);
                _WTDatas._OutColor = new Color(0, 0, 0, 0.5f);
                GlobalDatas.Instance.InsWorldTxtUP_Fun(_WTDatas, transform.position);
                break;
            case EnemyStatus.Fexploed:
                _WTDatas._Contents = "无效";
                _WTDatas.Fontsize = 42;
                _WTDatas._TxtColor = new Color(1, 1, 1, 1f);
                _WTDatas._OutColor = new Color(0, 0, 0, 0.5f);
                GlobalDatas.Instance.InsWorldTxtUP_Fun(_WTDatas, transform.position);
                break;
            case EnemyStatus.Oexplode:
                _WTDatas._Contents = "无效";
                _WTDatas.Fontsize = 42;
                _WTDatas._TxtColor = new Color(1, 1, 1, 1f);
                _WTDatas._OutColor = new Color(0, 0, 0, 0.5f);
                GlobalDatas.Instance.InsWorldTxtUP_Fun(_WTDatas, transform.position);
                break;

            default:

               

                if (armorSword != null)
                {
                    armorSword.MinDurable(atk);
                }
                else
                {
                    _WTDatas._Contents = atk.ToString();
                    _WTDatas.Fontsize = 53;
                    _WTDatas._TxtColor = color;
                    _WTDatas._OutColor = color2;
                    MinHP(atk, hit, _WTDatas);
                    NotCollider();
                }

                break;


        }
    }
    /// <summary>
    /// Same state handling as the other Hit, but the caller supplies the damage text; the immune
    /// cases still use the shared _WTDatas.
    /// </summary>
    public override void Hit(int atk, Transform hit, WorldTxtDatas wtds)
    {
        switch (Estatus)
        {

            case EnemyStatus.BackSwking:
                BackSwing(true);               
                MinHP(atk, hit, wtds);
                NotCollider();
                break;
            case EnemyStatus.Bounce:
            case EnemyStatus.Melee:

       
                MinHP(atk, hit, wtds);
                NotCollider();
                break;
            case EnemyStatus.Stalling:
            case EnemyStatus.StallingEnd:
                if (stalltimer < endtimer && !IsMax)
                {
                    stalltimer += 0.2f;
                }
                else
                {
                    IsMax = true;
                }


             
                MinHP(atk, hit, wtds);
                NotCollider();
                _RotaDir = Vector3.Normalize(hit.position - transform.position);
                break;

            case EnemyStatus.Dash:
                _WTDatas._Contents = "无效";
                _WTDatas.Fontsize = 42;
                _WTDatas._TxtColor = new Color(1, 1, 1, 1f);
                _WTDatas._OutColor = new Color(0, 0, 0, 0.5f);
                GlobalDatas.Instance.InsWorldTxtUP_Fun(_WTDatas, transform.position);
                break;
            case EnemyStatus.Fexploed:
                _WTDatas._Contents = "无效";
                _WTDatas.Fontsize = 42;
                _WTDatas._TxtColor = new Color(1, 1, 1, 1f);
                _WTDatas._OutColor = new Color(0, 0, 0, 0.5f);
                GlobalDatas.Instance.InsWorldTxtUP_Fun(_WTDatas, transform.position);
                break;
            case EnemyStatus.Oexplode:
                _WTDatas._Contents = "无效";
                _WTDatas.Fontsize = 42;
                _WTDatas._TxtColor = new Color(1, 1, 1, 1f);
                _WTDatas._OutColor = new Color(0, 0, 0, 0.5f);
                GlobalDatas.Instance.InsWorldTxtUP_Fun(_WTDatas, transform.position);
                break;

            default:



                if (armorSword != null)
                {
                    armorSword.MinDurable(atk);
                }
                else
                {
                   
                    MinHP(atk, hit,wtds);
                    NotCollider();
                }

                break;


        }
    }


    /// <summary>
    /// 计算死亡
    /// </summary>
    /// <param name="hp"></param>
    public override void Death(int hp,Transform expoint,bool Isbounce = true,bool isdown = false)
    {
        

        
        
        // HP at or below 0 kills the unit. A positive HP only checks HP-stage thresholds.
        if (hp <= 0)
        {
            // The DeadBody guard makes death run only once, even if hits arrive after it.
            if (Status(EnemyStatus.DeadBody))
            {
                return;
            }
            #region 掉落物

            int Drop;
            //金钱数量
            if (IsBoss)
            {
                Drop = Value;
            }
            else
            {
                // Non-boss drops are random from 0 to (int)(Value × max(1, ExVal)) inclusive.
                // Value 3 with ExVal 1.6 gives 0–4; a boss drops exactly Value.
                Drop = UnityEngine.Random.Range(0, (int)(Value * Mathf.Max(1, ExVal)) + 1);
            }
           


            for (int j = 0; j < Drop; j++)
            {
                ObjectPool.instance.Get("ObjectMap/EnemyMoney", transform.position, Quaternion.identity);
            }


            if (IsBoss)
            {
                Drop = Value2;
            }
            else
            {
                Drop = UnityEngine.Random.Range(0, (int)(Value2 * Mathf.Max(1, ExVal)) + 1);
            }
            // Coins from Value2 are added at once; the pooled pickups spawned below are separate
            // objects.
            GameManager.Instance.Coin += Drop;

            //纯金钱券

            for (int j = 0; j < Drop; j++)
            {
                ObjectPool.instance.Get("ObjectMap/EnemyMoney2", transform.position, Quaternion.identity);
            }

            // The agent component is removed, so the corpse moves only through physics from here
            // on.
            Destroy(navMeshAgent);
            ThisRigid.useGravity = true;
            #endregion

            ThisRigid.isKinematic = false;

            // Removing itself first means BossDrops_Fun sees an empty list when this was the last
            // enemy.
            if (GameManager.Instance.EnemyList.Contains(transform))
            {
                GameManager.Instance.EnemyList.Remove(transform);
            }


            // If the spawner reports spawned children, each one is registered with the current
            // wave.
            if (transform.GetComponent<EnemyBreeding>().DeathIns())
            {

                foreach (EnemyCon item in transform.GetComponent<EnemyBreeding>().Litbrother2)
                {
                    onSmallClose.enemyClasses.Add(item);
                }
            }

            onSmallClose.RemoveEnemy(this.gameObject);






            if (BossDrops_Fun())
            {
                // The special supply "11" is first placed at y −99. It is only moved onto ground
                // found by the down ray, and a SendPoint is added if none exists yet.
                GameObject go = ObjectPool.instance.Get("ObjectMap/Supplies", new Vector3(0, -99, 0), Quaternion.identity);
                go.GetComponent<PropScript>().PropId = "11";
                go.GetComponent<PropScript>().PropType = E_PropType.Supplies;

                float posY = Singleton<GlobalDatas>.Instance.RayDownY_Fun(transform.position, 99,1);
                if (posY != -99)
                {
                    go.transform.position = new Vector3(transform.position.x, posY + 1, transform.position.z);
                    if (onSmallClose != null)
                    {
                        if (GameObject.Find("SendPoint(Clone)") == null)
                        {
                            Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/SendPoint"), go.transform.position, Quaternion.identity);

                        }
                    }

                }
            }
            else
            {

                // Random.Range(1, 4) gives 1–3, so a normal supply drops with 2/3 chance unless
                // isdown is set.
                if (UnityEngine.Random.Range(1,4) <= 2 && !isdown)
                {

                    Vector3 v3 = transform.position;
                    string newid;
                    // Picks a random supply ID, sometimes moved up by 3 (IDs ≤ 6) or by 6 (IDs ≤
                    // 3), and retries until the ID is not a multiple of 3 and not 11. A roll of 1
                    // shifted by 3 gives 4, which is kept; a roll of 3 gives 3, 6 or 9, all
                    // rejected.
                    do
                    {
                        newid = UnityEngine.Random.Range(1, CfgController.Instance.dicSupplies.Count + 1) + "";
                        int nid = int.Parse(newid);
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            nid = nid <= 6 ? UnityEngine.Random.Range(0, 3) > 0 ? nid + 3 : nid : nid;
                        }
                        else
                        {
                            nid = nid <= 3 ? UnityEngine.Random.Range(0, 3) > 0 ? nid + 6 : nid : nid;
                        }
                        newid = nid.ToString();
                    } while (int.Parse(newid) % 3 == 0 || newid == "11");

                    GameObject go = ObjectPool.instance.Get("ObjectMap/Supplies", v3, Quaternion.identity);
                    go.GetComponent<PropScript>().PropId = newid;//CallCfgID
                    go.GetComponent<PropScript>().PropType = E_PropType.Supplies;

                    float posY = Singleton<GlobalDatas>.Instance.RayDownY_Fun(transform.position, 99,1);
                    if (posY != -99)
                    {
                        go.transform.position = new Vector3(v3.x, posY, v3.z);
                    }
                }
                
            }

            // expoint must be non-null here. MinHP passes Isbounce true only when it has a source.
            if (Isbounce)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + ThisRigid.mass / 8, transform.position.z);
                ThisRigid.velocity = Vector3.zero;
                ThisRigid.velocity = expoint.forward * 40;
            }

            // The warning is hidden before the status changes. The order then continues: DeadBody
            // locks the state, the attack point, marker and slider are destroyed, and Reado is
            // scheduled.
            AttackPre(EnemyWeapon, false);
            SetStatus(EnemyStatus.DeadBody);

            Destroy(AttackPoint.gameObject);
            Destroy(Mark.gameObject);
            Destroy(MyHPslider.gameObject);
            if (AnimaCon != null)
            {
                AnimaCon.SwitchAnimator("Death");
            }
            thismodels.GetComponent<ModelDatas>().BlackMaterial();
            StartCoroutine(Reado(DeathReadTimer));


        }
        else
        {
            // Stage data is read only when StageID is not "1", and StageConds and StageNWs are
            // parsed once, on the first surviving hit.
            if(StageID != "1")
            {
                E_Stage est = CfgController.Instance.ReadEnemyStage(StageID);
                if (StageConds == null)
                {
                    string[] conds = est.Stage.Trim().Split(',');
                    string[] new_ws = est.NewWeapons.Trim().Split(',');
                    StageConds = new float[conds.Length];
                    StageNWs = new_ws;
                    for (int i = 0; i < conds.Length; i++)
                    {
                        StageConds[i] = float.Parse(conds[i]);
                    }
                }
                if (StageConds != null)
                {
                    if (StageIndex < StageConds.Length)
                    {
                        // Thresholds are percentages of basicData.HP, one stage per hit at most.
                        // With HP 100, stages "70,30" and CD 4: at HP 65 the cooldown becomes 2
                        // (speed 7), and at HP 25 it becomes 1 (speed 9). Each stage adds a weapon
                        // and makes the unit Mixed.
                        if (hp < basicData.HP * (StageConds[StageIndex] / 100))
                        {
                            ////武器变更
                            List<string> ss = new List<string>();
                            for (int i = 0; i < weaS.Length; i++)
                            {
                                ss.Add(weaS[i]);
                            }
                            
                            ss.Add(StageNWs[StageIndex]);

                            weaS = ss.ToArray();
                            attackType = AttackType.Mixed;
                            DefaAttType = AttackType.Mixed;
                            //速度变更/CD变更
                            basicData.CD = Mathf.Max(0.001f,basicData.CD / StageConds.Length);
                            Nav_Speed(basicData.CD);
                            StageIndex++;
                        }
                    }
                }
            }
           
        }


    }
    #endregion
    #region 多次攻击预设
    /// <summary>
    /// Stays −1 until the first Mixed-mode attack sets it.
    /// </summary>
    private int Weaindex = -1;
    #endregion

    #region 进场
    /// <summary>
    /// Finds Target the same way as Nav_Speed, but returns without doing anything if neither object
    /// exists. It then activates the unit, links EnemyAction and enters Action status.
    /// </summary>
    public void Fight()
    {
        #region 关于Target丢失的判定
        if (Target == null)
        {
            try
            {
                if (GameObject.Find("Idea") == null)
                {
                    Target = GameObject.Find("Player").transform;
                }
                else
                {
                    Target = GameObject.Find("Idea").transform;
                }
            }
            catch (Exception)
            {
                return;
            }
        }
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        #endregion
        transform.GetComponent<EnemyAction>().enemyClass = this;

        SetStatus(EnemyStatus.Action);
    }
    #endregion

    #region 恶性状态

    /// <summary>
    /// Boss免疫异常状态
    /// </summary>
    /// <param name="status"></param>
    /// <param name="Endtimer"></param>
    /// <param name="atkTimer"></param>
    /// <param name="ATK"></param>
    public virtual void AddExStatus(ExceptionStatus status,float Endtimer = 1, float atkTimer = 0,int ATK = 0)
    {
        // Bosses ignore every status effect and only show a floating notice.
        if (IsBoss)
        {
            Singleton<GlobalDatas>.Instance.InsValue("免疫异常状态", Color.white, 20, transform.position, Color.red);
            return;
        }
      
        // Frozen always overwrites the last statusDatas slot, the one Bounce checks for the
        // shatter kill.
        if (status == ExceptionStatus.Frozen)
        {
            statusDatas[statusDatas.Length - 1].exceptionStatus = status;
            statusDatas[statusDatas.Length - 1].EndTimer = Endtimer;
            statusDatas[statusDatas.Length - 1].oAtkTimer = atkTimer;
            statusDatas[statusDatas.Length - 1].ATK = ATK;
            InsException(status, thismodels.GetComponent<ModelDatas>().HPsliderPoint.position);
        }
        else
        {
            // Other effects refresh the first slot with the same status or take the first empty
            // (ExNull) slot. If every slot holds a different status, the effect is dropped.
            foreach (var item in statusDatas)
            {
                if (item.exceptionStatus == status || item.exceptionStatus == ExceptionStatus.ExNull)
                {
                    InsException(status, thismodels.GetComponent<ModelDatas>().HPsliderPoint.position);
                    item.exceptionStatus = status;
                    item.EndTimer = Endtimer;
                    item.oAtkTimer = atkTimer;
                    item.ATK = ATK;
                    item.thisTimer = 0;
                    return;
                }
            }
        }

    }
    /// <summary>
    /// 冰柜外形/覆盖处理
    /// </summary>
    public virtual void SetIceCube(GameObject game)
    {
        

        #region 获得本体对象大小
        // Size comes from the first mesh's local bounds, which assumes thismodels has at least one
        // mesh renderer.
        Vector3 v3 = thismodels.meshRenderers[0].sharedMesh.bounds.size;
        #endregion

        #region 减去1.2相关本体距冰柜的距离        
        game.transform.localPosition = new Vector3(0, -0.6f, 0);
        #endregion

        #region 正常旋转
        //冰柜旋转90-1
        game.transform.localEulerAngles = new Vector3(0, (float)UnityEngine.Random.Range(0, 180), 0);
        #endregion
        //冰柜不旋转
        game.transform.localEulerAngles = new Vector3(0, 0, 0);

        #region 重新计算大小
        //取得最大
        Vector3 v33 = Vector3.one;
        // Width and depth are the larger of mesh x and y, doubled if under 2. Height is mesh z,
        // doubled if it rounds below 2. A mesh of (1.2, 0.8, 1.4) gives x = z = 2.4 and y = 2.8.
        float value = Mathf.Max(v3.x, v3.y);
        v33.z = v33.x = value < 2 ? value * 2 : value;
        v33.y = Mathf.Round(v3.z) < 2 ? v3.z * 2 : v3.z;
        game.transform.localScale = v33;
        #endregion


    }
    /// <summary>
    /// 自爆怪自爆后关闭碰撞 增加存活空间
    /// </summary>
    public virtual void NotCollider()
    {
        // Only for a dead unit that does not summon (CallID "1"), and on a 50% roll. Moving
        // ColliderObj to layer 14 also makes Reado destroy the whole corpse later.
        if (HP <= 0 )
        {
            if (UnityEngine.Random.Range(0,2) == 0)
            {
                if(CallID == "1")
                {
                    transform.Find("ColliderObj").gameObject.layer = 14;
                }
            }
        }
    }
    /// <summary>
    /// 去掉本体其他对象
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="resver"></param>
    public virtual void DesAllChild(Transform tran, string[] resver)
    {
        // A child is destroyed only when the inner loop reaches the last name without a match. An
        // empty resver therefore destroys nothing. Destroy is deferred, so childCount stays the
        // same during the loop.
        for (int i = 0; i < tran.childCount; i++)
        {
            for (int j = 0; j < resver.Length; j++)
            {
                if (tran.GetChild(i).name == resver[j])
                {
                    break;
                }
                if (j == resver.Length - 1)
                {
                    Destroy(tran.GetChild(i).gameObject);
                }
            }
        }
    }
    /// <summary>
    /// 外加掉落条件判定
    /// </summary>
    /// <returns></returns>
    public virtual bool BossDrops_Fun()
    {
       
        // Bosses always drop. Spawned units never do. Other units drop on non-"BOSS" levels (any
        // case) when the enemy list is empty, or when it is not empty but the map reports all
        // clear.
        if (IsBoss)
        {
            return true;
        }
        if(BreadEnemy == null)
        {
            if(onSmallClose.Mdatas.CloseType.ToUpper() != "BOSS")
            {
                if (GameManager.Instance.EnemyList.Count >= 1)
                {
                    if (onSmallClose.onMap.ISAllClear())
                    {
                        return true;
                    }               
                }
                else
                    return true;

            }
            return false;
        }
        return false;
    }

    #endregion
}
