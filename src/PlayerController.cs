/*
 * Drives the player character: it reads joystick and keyboard input, moves a Rigidbody, locks onto
 * the nearest visible enemy, fires whichever weapon type is equipped, and runs the rolling and
 * explosion ball forms. Update handles firing cooldowns, the laser line, charge build-up and the
 * sight bead, while FixedUpdate handles movement, targeting, fall death and the second skill's
 * gauge. ShootDown starts a shot by setting OnShoot, Update keeps firing automatic weapons while
 * it is set, and ShootUp clears it and fires the weapons that shoot on release. HP, MP and energy
 * live in GameManager, and every alive check compares PlayerHp with the negative of the gift's
 * AddHp bonus.
 */
using SciFiArsenal;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// Awake must run after the PlayerUi clone and the touch canvas exist in the scene, since both are
/// found by name and a missing one makes the lookup return null and the next call throw.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Base move speed; Awake overwrites it from the player config, and DoSkill multiplies it by 4
    /// for the length of a roll and divides it back afterwards.
    /// </summary>
    public float speed = 15.0f;
    /// <summary>
    /// Drives the ball model's spin in FixedUpdate, forwards while rolling and backwards during an
    /// explosion.
    /// </summary>
    public float rotationSpeed = 600.0f;
    /// <summary>
    /// Base roll duration in seconds, overwritten from config in Awake and stretched by the gift's
    /// AddRollDis percentage in DoSkill.
    /// </summary>
    private float skillTime = 0.8f;
    /// <summary>
    /// MP cost of a roll, halved by Half_EnduranceCost and dropped to zero while NoneEnemy is set.
    /// </summary>
    private int skillExpend = 30;

    /// <summary>
    /// Multiplier on every weapon cooldown; Skill2Start halves it for a while, so 0.5 doubles the
    /// fire rate.
    /// </summary>
    private float shootDis = 1;
    /// <summary>
    /// Damage passed to each enemy touched during a roll or explosion, doubled when
    /// CloseCombat_Rool is on.
    /// </summary>
    private int roolAtk = 100;
    /// <summary>
    /// Roll size as a percentage: 100 keeps scale and collider radius at 1, and the gift's
    /// AddRollSize is added on top.
    /// </summary>
    private int skillScale = 100;

    /// <summary>
    /// Range within which a scanned enemy becomes the locked target and within which an existing
    /// lock is kept.
    /// </summary>
    public int shootMinDis = 20;

    /// <summary>
    /// Length of the second skill's cooldown gauge; skill2RealTime below is how long its faster
    /// fire rate lasts.
    /// </summary>
    private float skill2MaxTime = 10;
    public float Skill2MaxTime { get => skill2MaxTime; set => skill2MaxTime = value; }
    private float skill2RealTime = 5;
    Vector3 offset = new Vector3(0f, 9, -4f);
    /// <summary>
    /// Set only by CheckoutTarget; true when an enemy within shootMinDis is locked and marked.
    /// </summary>
    private bool hasTarget = false;
    private bool onExplosion;//当前是否为自爆状态
    private bool onSkill;//当前是否为技能状态

    private bool onJump;//是否在坠落状态
    /// <summary>
    /// Cleared at the start of every roll so each enemy is bounced at most once per roll.
    /// </summary>
    private List<GameObject> skillList = new List<GameObject>();//滚动技能碰撞名单
    private bool isFrozen;//当前是否为冻结状态
    public bool IsFrozen { get => isFrozen; set => isFrozen = value; }

    /// <summary>
    /// Last horizontal and vertical joystick values read in FixedUpdate, used for velocity, facing
    /// and animation.
    /// </summary>
    private float x;
    private float y;
    private GameObject blockObj;//球体物体
    private GameObject playerObj;//玩家物体
    private Button skillBtn;//滚动技能按键
    private Button shootBtn;//射击按建
    public bool OnSkill { get => onSkill; set => onSkill = value; }
    public bool OnExplosion { get => onExplosion; set => onExplosion = value; }
    public float ShootDis { get => shootDis; set => shootDis = value; }

    private Transform shootPoint;
    private bool onShoot = false;//开启射击
    public bool OnShoot { get => onShoot; set => onShoot = value; }
    private float shootTime;//射击的间隔时间
    private GameObject fartParticle;//爆炸粒子

    private float collimationTime;//瞄准的倒计时间
    /// <summary>
    /// Limits the enemy-list rescan to once every 0.2 seconds instead of every physics step.
    /// </summary>
    private float collimationMaxTime = 0.2f;//瞄准的时钟

    private Transform target;//瞄准的目标

    private Button skill2Btn;//技能2延长时间按建
    private Image fillImg;//技能2的时间
    /// <summary>
    /// Remaining second-skill cooldown in seconds; zero means it can be used again, and FixedUpdate
    /// counts it down and mirrors it on fillImg.
    /// </summary>
    private float skill2Time;

    private Toggle autoToggle;//自动切换
    private bool autoShoot;//自动瞄准

    private GameObject mainCamera;//正面摄像机
    private Animator playerAnim;//玩家的动画
    private PlayerWeapon playerWeapon;//玩家当前的武器信息
    private ParticleSystem particle;
    private bool isInvincible = false;
    public bool IsInvincible { get => isInvincible; set => isInvincible = value; }
    Transform playerModel;//玩家
    private RaycastHit rayHit;
    private GameObject attackEffect;//近战武器的攻击特效
    private int randomCrit;
    private bool isCrit;
    private bool beStruck = false;
    public bool BeStruck { get => beStruck; set => beStruck = value; }
    /// <summary>
    /// Spread of ordinary shots in degrees: with randomRange a bullet's yaw is offset by a whole
    /// number from -10 to 9, or -5 to 4 with SubDisperse, since the integer Random.Range excludes
    /// its upper bound.
    /// </summary>
    private int weaponDisperse = 10;
    PlayerGift gift;
    private GameObject bullet;
    private LineRenderer line;
    private Material lineMaterial;
    private Material readylineMaterial;
    /// <summary>
    /// Seconds left to full charge for the charge weapon; set to gatherMaxTime in ShootDown and
    /// counted down in Update.
    /// </summary>
    private float gatherTime;
    private UnityEngine.UI.Image gatherImg;
    private GameObject gatherParticle;
    private GameObject gatherParticle_obj;
    /// <summary>
    /// Charge multiplier applied to a charged bullet's size and damage: it grows from 1 while
    /// charging and jumps to maxGather once gatherTime reaches zero.
    /// </summary>
    private float gather = 1;
    private float maxGather = 2.5f;
    private float gatherMaxTime = 0.6f;
    /// <summary>
    /// Ground marker for weapon type 4: shown on press, moved in Update, and used as the spawn
    /// point of the shot on release.
    /// </summary>
    private GameObject sightBead;
    private int sightBeadSpeed = 10;
    /// <summary>
    /// Crit chance in percent, rolled against a value from 1 to 100; critHeart is the matching
    /// damage multiplier.
    /// </summary>
    private int crit = 5;
    private float critHeart = 1.5f;
    /// <summary>
    /// Damage multiplier for the bullet being built, combining crit and passive skill bonuses.
    /// </summary>
    private float readlCritHeart;
    int randomAttack;
    /// <summary>
    /// Bound for flat damage noise: each bullet adds a whole number from -25 to 25 inclusive.
    /// </summary>
    private int randomAttackMax = 25;
    private PlayerSkill skill;
    /// <summary>
    /// While true, a roll costs no MP.
    /// </summary>
    private bool noneEnemy = true;
    public bool NoneEnemy { get => noneEnemy; set => noneEnemy = value; }
    private PlayerUi playerUi;

    private AudioSource footstepsSource;
    private AudioClip[] footstepsClip;
    [SerializeField]
    private GameObject pointLight;
    /// <summary>
    /// Resolves children and scene objects, loads materials, prefabs and clips, fills HP, MP and
    /// energy to their maximums, and reads speed, roll time and roll scale from the player config.
    /// GetEasyTouch runs first and also sets mainCamera.
    /// </summary>
    void Awake()
    {
        GetEasyTouch();
        playerObj = transform.Find("PlayerModel").gameObject;
        blockObj = transform.Find("BlockModel").gameObject;
        fartParticle = GameObject.Find("FartParticle");
        shootPoint = transform.Find("PlayerModel/ShootPoint");
        playerAnim = playerObj.GetComponent<Animator>();
        gift = GetComponent<PlayerGift>();
        lineMaterial = Resources.Load<Material>("GamePrefabs/laserbeam_redline");
        readylineMaterial = Resources.Load<Material>("GamePrefabs/laserbeam_yellow");
        line = shootPoint.gameObject.GetComponent<LineRenderer>();
        line.material = lineMaterial;
        // The UI is found by its clone name; if it is absent, Find returns null and this line
        // throws.
        gatherImg = GameObject.Find("PlayerUi(Clone)").GetComponent<PlayerUi>().GetGatherImg();
        gatherImg.enabled = false;
        gatherParticle = Resources.Load<GameObject>("GamePrefabs/MeleeEffects/GlowingSmoke");
        playerModel = transform.Find("PlayerModel");
        // The sight bead is created once and kept across scene loads, as the player itself is in
        // Start.
        sightBead = Instantiate(Resources.Load<GameObject>("GamePrefabs/MeleeEffects/SightBead"));
        sightBead.transform.localScale = new Vector3(2, 2, 2);
        sightBead.transform.eulerAngles = new Vector3(0, 0, 0);
        sightBead.SetActive(false);
        DontDestroyOnLoad(sightBead);
        skill = GetComponent<PlayerSkill>();
        footstepsSource = GetComponent<AudioSource>();
        footstepsClip = Resources.LoadAll<AudioClip>("Audio/EffectAudio/Footsteps");
        pointLight = transform.Find("PointLight").gameObject;
        // All three resources are reset to full before the config is read, so each new player
        // starts at maximum.
        GameManager.Instance.PlayerHp = GameManager.Instance.MaxHp;
        GameManager.Instance.PlayerMp = GameManager.Instance.MaxMp;
        GameManager.Instance.PlayerEnergy = GameManager.Instance.MaxEnergy;
        {
            // These config reads replace the field defaults declared above.
            speed = (float)CfgController.Instance.ReadPlayerCfg("6").Value;
            skillTime = (float)CfgController.Instance.ReadPlayerCfg("4").Value;
            skillScale = (int)CfgController.Instance.ReadPlayerCfg("5").Value;

        }

        GameManager.Instance.LoadPlayerCfg();
        GameManager.Instance.StartTime();
    }

    /// <summary>
    /// Runs after every Awake, so the PlayerWeapon and PlayerUi it reads are ready; it sets the
    /// first cooldown, starts a random footstep loop, initialises the level from the scene name and
    /// keeps the player across scene loads.
    /// </summary>
    private void Start()//初始化滚动爆炸
    {
        blockObj.SetActive(false);
        var enemyList = GameObject.Find("EnemyList").transform;
        playerUi = GameObject.Find("PlayerUi(Clone)").GetComponent<PlayerUi>();
        playerWeapon = GetComponent<PlayerWeapon>();
        // The first shot waits one full cooldown, since Update only fires once shootTime reaches
        // zero.
        shootTime = ShootDis * (float)playerWeapon.Weapon.ShootTime;
        mainCamera = Camera.main.gameObject;
        footstepsSource.volume = AudioManager.Instance.AudioValue * 0;
        // The integer Random.Range excludes its upper bound, so index is a valid clip; with no
        // clips loaded it is 0 and the next line throws.
        int index = UnityEngine.Random.Range(0, footstepsClip.Length);
        footstepsSource.clip = footstepsClip[index];
        footstepsSource.Play();
        GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
        try
        {
            // The level number is read from the scene name after its first six characters: a name
            // whose tail is "3" calls InitLevel(3). Shorter names or non-numeric tails throw, and
            // the empty catch skips level setup for such scenes.
            var level = SceneManager.GetActiveScene().name.Substring(6);
            LevelManager.Instance.InitLevel(int.Parse(level));
        }
        catch (System.Exception)
        {
        }

        SendMessageCenter.SendMessage(E_MessageType.PlayerStateListener);
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Per-frame shooting logic: it counts the cooldown down, fires automatic weapons, drives the
    /// laser line, charge and sight bead while OnShoot is set, and maps the J, L and U keys to the
    /// same handlers as the touch buttons.
    /// </summary>
    void Update()
    {
        // The laser line is hidden every frame and re-enabled below only while a laser weapon is
        // held, so it vanishes as soon as shooting stops.
        if (line.enabled == true)
        {
            line.enabled = false;
        }
        // While frozen or struck nothing below runs, including the cooldown countdown, so
        // cooldowns pause too.
        if(GetComponent<PlayerController>().IsFrozen||BeStruck)
        {
            return;
        }

        if (OnShoot &&!OnExplosion&&!OnSkill)
        {

            if (shootTime <= 0) //射击间隔
            {
                // Types 0, 1 and 5 fire repeatedly while held, once per cooldown; types 2, 3 and 4
                // fire on release in ShootUp.
                if (playerWeapon.Weapon.WeaponType == 0 || playerWeapon.Weapon.WeaponType == 1 || playerWeapon.Weapon.WeaponType == 5)//单发武器  霰弹功能
                {
                    Shoot();//子弹
                    shootTime = ShootDis * (float)playerWeapon.Weapon.ShootTime;
                }
                if (playerWeapon.Weapon.WeaponType == 2)//激光枪
                {
                    // While ready to fire the beam uses the red material; during cooldown the else
                    // branch switches it to yellow.
                    line.enabled = true;
                    if (line.material != lineMaterial)
                    {
                        line.material = lineMaterial;
                    }
                    RaycastHit hit;
                    // The ray only hits layers 8 and 10; when nothing is hit the beam is drawn
                    // 1000 units straight ahead of the muzzle.
                    Physics.Raycast(new Ray(shootPoint.position, shootPoint.forward), out hit, 1000f, 1 << 10 | 1 << 8);//设置红线
                    Vector3[] points = new Vector3[2] { shootPoint.position, hit.collider != null ? hit.point : shootPoint.position + shootPoint.forward * 1000f };
                    line.SetPositions(points);
                    line.widthMultiplier = 2;
                }
                if (playerWeapon.Weapon.WeaponType == 3)//蓄力武器
                {
                    if (gatherTime > 0)
                    {
                        // gather grows with charge time: with gatherMaxTime 0.6 it is 1.0 at the
                        // start and 1.25 when 0.1 seconds remain, then the else branch sets it to
                        // maxGather 2.5 once fully charged.
                        gather = 1+ (gatherMaxTime - gatherTime)/2;
                        gatherTime -= Time.deltaTime;
                        if(gatherImg!=null)
                        {
                            // The gauge fills from 0 to 1 as gatherTime falls from 0.6 to 0; for
                            // example 0.3 seconds left gives 0.5.
                            gatherImg.fillAmount = 1 - gatherTime / gatherMaxTime;
                        }
                    }
                    else
                    {
                        gather = maxGather;
                    }
                }
                if (playerWeapon.Weapon.WeaponType == 4)//光线枪
                {

                    if (hasTarget)
                    {
                        // With a locked target the bead homes in at five times its base speed, 50
                        // units per second; otherwise it drifts at 10.
                        sightBead.transform.position = Vector3.MoveTowards(sightBead.transform.position, target.position, Time.deltaTime * sightBeadSpeed * 5);
                    }
                    else
                    {
                        sightBead.transform.Translate(transform.forward * Time.deltaTime * sightBeadSpeed);
                    }
                    // Keeps the bead above the ground by lifting it to 0.1 whenever it drops below
                    // 0.02.
                    if(sightBead.transform.position .y< 0.02f)
                    {
                        sightBead.transform.position = new Vector3(sightBead.transform.position.x, 0.1f, sightBead.transform.position.z);
                    }
                }
            }
            else
            {
                if (playerWeapon.Weapon.WeaponType == 2)//激光枪
                {
                    line.enabled = true;
                    if (line.material != readylineMaterial)
                    {
                        line.material = readylineMaterial;
                    }
                    RaycastHit hit;
                    Physics.Raycast(new Ray(shootPoint.position, shootPoint.forward), out hit, 1000f, 1 << 10 | 1 << 8);//设置红线
                    Debug.DrawLine(shootPoint.position, hit.point, Color.blue);
                    Vector3[] points = new Vector3[2] { shootPoint.position, hit.collider != null ? hit.point : shootPoint.position + shootPoint.forward * 1000f };
                    line.SetPositions(points);
                    line.widthMultiplier = 2;
                }
            }
        }
        // The countdown runs whether or not the player is shooting, so a weapon becomes ready
        // between presses.
        if (shootTime > 0)
        {
            shootTime -= Time.deltaTime;
        }

        // A press and a held key both call ShootDown; ShootDown ignores calls while OnShoot is
        // already set, so holding J starts only one shot sequence.
        if (Input.GetKeyDown(KeyCode.J))//射击
        {
            ShootDown(this.gameObject);
        }
        else if (Input.GetKey(KeyCode.J))
        {
            ShootDown(this.gameObject);
        }
        else if (Input.GetKeyUp(KeyCode.J))
        {
            ShootUp(this.gameObject);
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            StartCoroutine(Skill2Start());
        }

        // The OnSkill check stops a second roll from starting while one is running.
        if (Input.GetKeyDown(KeyCode.U)&&!OnSkill)
        {   
            StartCoroutine(DoSkill());
        }
    }

    /// <summary>
    /// Physics-step logic: it stops movement when dead, frozen or struck, refreshes the target,
    /// applies joystick velocity and facing, spins the ball form, kills the player on falling out
    /// of the level and drains the second skill's gauge.
    /// </summary>
    void FixedUpdate()//固定更新
    {
        // Effective HP is PlayerHp plus the gift's AddHp, so the player counts as dead at PlayerHp
        // <= -AddHp; with AddHp 20 that means PlayerHp -20 or below.
        if (GameManager.Instance.PlayerHp <= -gift.AddHp|| IsFrozen|| BeStruck)
        {
            footstepsSource.mute = true;
            return;
        }
        CheckoutTarget();//检测目标
        if (!OnExplosion) //非爆炸时
        {
            x = ETCInput.GetAxis("Horizontal");
            y = ETCInput.GetAxis("Vertical");
            MoveAnim(x, y);
            // Melee weapons never turn toward the target; other weapons turn the model toward it
            // while the root keeps the movement heading.
            if (hasTarget&&playerWeapon.Weapon.WeaponType!=0&&target!=null)
            {
                // For a target above the player the model looks at it at the player's own height
                // so it stays upright; for a target level or below it pitches toward it.
                if (target.position.y > transform.position.y)
                {
                    playerObj.transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
                }
                else
                {
                    playerObj.transform.LookAt(new Vector3(target.position.x, target.position.y, target.position.z));
                }
                // The muzzle aims 0.6 units above the target's pivot.
                shootPoint.LookAt(new Vector3(target.position.x, target.position.y+0.6f, target.position.z));
            }
            else
            {
                // Without a lock the muzzle points straight along the model.
                shootPoint.localRotation = Quaternion.identity;
            }
            if (x != 0 || y != 0) //存在控制杆输入
            {
                // onJump is true while outside every ground or wall trigger; steering and velocity
                // are then left to physics.
                if (!onJump)  //非坠落状态,否则无法控制方向
                {
                    if(!OnSkill)
                    {
                        footstepsSource.mute = false;
                    }
                    else
                    {
                        footstepsSource.mute = true;
                    }
                    // The root turns to the joystick direction only without a lock or with a melee
                    // weapon; with a lock the player strafes while the model faces the target.
                    if (!hasTarget|| playerWeapon.Weapon.WeaponType == 0) //无目标时转向为方向输入的方向
                    {
                        transform.eulerAngles = new Vector3(0, CalculaAngle(x, y) - 90, 0);
                        playerObj.transform.localEulerAngles = Vector3.zero;
                    }
                    if (onSkill) //滚动爆炸(右摇杆)时.球滚动
                    {
                        blockObj.transform.Rotate(new Vector3(blockObj.transform.localRotation.x + Time.deltaTime * rotationSpeed, blockObj.transform.localRotation.y, blockObj.transform.localRotation.z));

                        blockObj.transform.eulerAngles = new Vector3(
                       0, CalculaAngle(x, y) - 90, 0);

                    }
                    // Horizontal velocity is set directly and vertical velocity kept, so gravity
                    // still applies. Example: x 1, speed 15, AddSpeed 20 and PlayerSpeed 1 give 15
                    // x 1.2 = 18 units per second; during a roll speed is four times larger.
                    GetComponent<Rigidbody>().velocity = new Vector3(x * speed*((100+gift.AddSpeed)/100f)*(float)playerWeapon.Weapon.PlayerSpeed, GetComponent<Rigidbody>().velocity.y, y * speed * ((100 + gift.AddSpeed)/100f) * (float)playerWeapon.Weapon.PlayerSpeed); //给球施加力

                }
                else
                {
                    footstepsSource.mute = true;
                }
            }
            else
            {
                footstepsSource.mute = true;
            }

        }
        else
        {
            blockObj.transform.Rotate(new Vector3(blockObj.transform.localRotation.x + Time.deltaTime * -rotationSpeed, blockObj.transform.localRotation.y, blockObj.transform.localRotation.z));
        }


        // Falling below y -30 sets HP exactly to the death threshold, which the check at the top
        // then catches.
        if (transform.position.y < -30) //坠地死亡
        {
            GameManager.Instance.PlayerHp = -gift.AddHp;
        }

        // skill2Time counts down and the gauge shows the remaining fraction, e.g. 2.5 of 10
        // seconds gives 0.25; an overshoot below zero is clamped to 0 so Skill2Start's equality
        // check can pass again.
        if (skill2Time > 0) //技能时间计算
        {
            skill2Time -= Time.deltaTime;
            fillImg.fillAmount = skill2Time / Skill2MaxTime;
        }
        else
        {
            if (skill2Time < 0)
            {
                skill2Time = 0;
                fillImg.fillAmount = skill2Time / Skill2MaxTime;
            }
        }
    }

    /// <summary>
    /// Spawns a pooled hit effect at the first contact point when the rolling or exploding ball
    /// hits an enemy; damage is dealt in OnTriggerEnter.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            if (onSkill || OnExplosion)
            {
                ObjectPool.instance.Get("MeleeEffects/RoolAttack", collision.contacts[0].point, Quaternion.identity);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Bullet")
        {
            // In normal form an enemy bullet deals its ATK, is ended, and the shooter's Name2
            // entry is stored in GameManager.Enemyhit.
            if (!OnSkill && !OnExplosion)
            {
                // enemyAtk is true here, so with Seckill this hit ends the game.
                ToBeAttack(other.transform.GetComponent<BulletCon>().EBullet.ATK, true);
                other.GetComponent<BulletCon>().Ending(true);
                if (other.GetComponent<BulletClass>().ToTheEnemy != null)
                {
                    UnitySingleton<GameManager>.Instance.Enemyhit = Singleton<CfgController>.Instance.dicEnemy[other.GetComponent<BulletClass>().ToTheEnemy.basicData.ID].Name2;
                }
            }
            else
            {
                // While rolling with ReboundBullet the bullet is turned against enemies: its
                // target tag switches, its damage is multiplied by 20 and it is flipped 180
                // degrees about its x axis. During an explosion without a roll, bullets are
                // ignored.
                if (OnSkill && skill.ReboundBullet)//滚动且弹反
                {
                        BulletCon bulletCon = other.GetComponent<BulletCon>();
                        bulletCon.EBullet.TarTag = "Enemy";
                        bulletCon.EBullet.ATK *= 20;//增加20倍伤害
                        bulletCon.SetthisTime(Time.timeSinceLevelLoad);
                        other.transform.localEulerAngles = new Vector3(other.transform.localEulerAngles.x + 180, other.transform.localEulerAngles.y, other.transform.localEulerAngles.z);//反射
                }
            }
            
        }

        if (other.gameObject.tag == "Enemy")
        {
            if (onSkill || OnExplosion)
            {
                // skillList makes each enemy bounce once per roll even if its trigger is entered
                // again.
                if (!skillList.Contains(other.gameObject))//碰到敌人,并且没存在于碰撞名单时
                {
                    skillList.Add(other.gameObject); //加入碰撞
                    if (skill.CloseCombat_Rool)
                    {
                        // CloseCombat_Rool doubles the damage passed to Bounce, 200 instead of
                        // 100.
                        other.gameObject.GetComponent<EnemyCon>().Bounce(transform,Color.white,new Color(1f, 0.5f, 0.2f),roolAtk*2); 
                    }
                    else
                    {
                        other.gameObject.GetComponent<EnemyCon>().Bounce(transform,Color.white, new Color(1f, 0.5f, 0.2f),roolAtk);  
                    }
                }

            }
        }

    }

    /// <summary>
    /// onJump stays false while any Respawn or Wall trigger overlaps; this runs every physics step,
    /// so leaving one trigger while still inside another is corrected on the next step.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Respawn" || other.tag == "Wall") //判断掉落
        {
            onJump = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Respawn" || other.tag == "Wall")
        {
            onJump = true;
        }
    }

    /// <summary>
    /// Fires one press-and-hold shot for the current weapon: a melee swing for type 0, a pellet
    /// spread for weapon id 5, a burst for type 5, or a single bullet otherwise. Energy for ranged
    /// shots is checked and spent in InstanceBullet.
    /// </summary>
    private void Shoot()//发射子弹
    {
        if(IsFrozen || GameManager.Instance.PlayerHp <= -gift.AddHp)
        {
            return;
        }
        // Melee swings cost no energy: they trigger the animation, shake the camera and hand
        // damage to the SwordAttack child.
        if (playerWeapon.Weapon.WeaponType == 0)
        {
            playerAnim.SetTrigger("Attack1");
            mainCamera.transform.DOShakePosition(0.15f, 0.4f, 10);
            transform.Find("SwordAttack").GetComponent<PlayerSwordAttack>().Attack(gift.AddAttack, skill.CloseCombat_Rool,playerWeapon.WeaponId);
            // An empty AttackEffect entry means no visual effect; otherwise the effect is parented
            // to the player and destroyed after one second.
            if(Singleton<CfgController>.Instance.ReadWeaponCfg(playerWeapon.WeaponId).AttackEffect!="")
            {
                attackEffect = Resources.Load<GameObject>("GamePrefabs/MeleeEffects/" + Singleton<CfgController>.Instance.ReadWeaponCfg(playerWeapon.WeaponId).AttackEffect);
                GameObject obj = Instantiate(attackEffect);
                if(skill.MeleeRange)
                {
                    obj.transform.localScale = new Vector3(2, 2, 2);
                }
                obj.transform.SetParent(transform);
                obj.transform.localRotation = Quaternion.Euler(90f, 90f, 0f);
                obj.transform.localPosition = Vector3.up;
                obj.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                Destroy(obj, 1);
            }
        }
        else
        {
            // Weapon id 5 checks for five shots' worth of energy up front, then fires 5 pellets,
            // or 6 with ShotgunBulletAdd, each with random spread; each pellet still passes
            // InstanceBullet's own energy check and cost.
            if(GetComponent<PlayerWeapon>().WeaponId=="5")
            {
                if (GameManager.Instance.PlayerEnergy + gift.AddEnergy >= playerWeapon.Weapon.Expend*5 || skill.Ex_energn)
                {   int num = 5;
                    if(skill.ShotgunBulletAdd)
                    {
                        num = 6;
                    }
                    for(int i=0; i< num;i++)
                    {
                        InstanceBullet(true);
                    }
                    mainCamera.transform.DOShakePosition(0.15f, 0.4f, 10);
                }
                else
                {
                    // Out of energy: a floating message, a sound and a UI outline warn the player,
                    // and nothing is fired.
                    Singleton<GlobalDatas>.Instance.InsValue("能量不足!", Color.white, 20, transform.position, new Color(0, 0.5f, 1, 0.5f));
                    AudioManager.Instance.PlayEffectMusic("outBullet");
                    playerUi.TipsOutline();
                }
            }
            else
            {
                if (playerWeapon.Weapon.WeaponType == 5)
                {
                    // DelayShoot(6) fires seven bullets 0.1 seconds apart, counting 6 down to 0.
                    StartCoroutine("DelayShoot",6);
                }
                else
                {
                    InstanceBullet(true);
                }
               
                
            }
          
        }
    }
    /// <summary>
    /// Builds one ranged projectile if energy allows, computing its damage from weapon attack, gift
    /// attack, crit and passive multipliers plus random noise, then spends energy unless Ex_energn
    /// is on. randomRange adds yaw spread to non-type-4 projectiles.
    /// </summary>
    private void InstanceBullet(bool randomRange=false)//生成子弹
    {
        if (GameManager.Instance.PlayerEnergy + gift.AddEnergy >= playerWeapon.Weapon.Expend || skill.Ex_energn)
        {
            // Crit roll: a value from 1 to 100 at or below 5, or 15 with AddCrit, is a crit worth
            // 1.5x, or 2.0x with AddCrit; otherwise the multiplier is 1.
            randomCrit = UnityEngine.Random.Range(1, 101);
            int critNum = crit;
            if (skill.AddCrit)
            {
                critNum = crit + 10;
            }
            if (randomCrit <= critNum)
            {
                if(skill.AddCrit)
                {
                    readlCritHeart = critHeart + 0.5f;
                }
                else
                {
                    readlCritHeart = critHeart;
                }
                // isCrit is only set here and is cleared once a bullet takes it, so each crit
                // applies to one bullet.
                isCrit = true;
            }
            else
            {
                readlCritHeart = 1;
            }
           
            randomAttack = UnityEngine.Random.Range(-randomAttackMax, randomAttackMax + 1);
            // Passive bonuses add to the multiplier rather than multiply it: a non-crit with
            // MaxHpAddAttack and SlowAndAddAttack reaches 1.4.
            if(skill.MaxHpAddAttack)
            {
                readlCritHeart += 0.3f;
            }
            if(skill.SlowAndAddAttack)
            {
                readlCritHeart += 0.1f;
            }
            if(skill.Berserker)
            {
                // Berserker adds 3 when effective HP is under 30 percent of 100 plus AddHp; with
                // AddHp 0 and PlayerHp 25 the ratio is 0.25, so the bonus applies.
                if((float)(GameManager.Instance.PlayerHp + gift.AddHp)/ (float)(100 + gift.AddHp) < 0.3f)
                {
                    readlCritHeart += 3f;
                }
            }

            if (playerWeapon.Weapon.WeaponType == 4)//光线枪
            {
                // Type 4 shots spawn from the pool at the sight bead, pointing down, instead of at
                // the muzzle.
                bullet = ObjectPool.instance.Get("PlayerBullet/" + playerWeapon.Weapon.BulletName, sightBead.transform.position, Quaternion.Euler(90, 0, 0)) as GameObject;
                // Damage example: Attack 40, AddAttack 10, multiplier 2.0 and noise -5 give 50 x
                // 2.0 - 5 = 95.
                bullet.GetComponent<FlashAttackScript>().Attack = (int)((playerWeapon.Weapon.Attack + gift.AddAttack) *readlCritHeart)+ randomAttack;
                bullet.transform.localScale = new Vector3(2, 2, 2);
                bullet.GetComponent<FlashAttackScript>().Crit = isCrit;
                isCrit = false;
                bullet.GetComponent<FlashAttackScript>().Seckill = skill.Seckill;
                bullet.GetComponent<FlashAttackScript>().Skill = playerWeapon.Weapon.Skill;
                // The weapon's element is assigned and then replaced by CheckoutElementAdd, which
                // returns it unchanged unless a passive element triggers.
                bullet.GetComponent<FlashAttackScript>().Skill = CheckoutElementAdd();

            }
            else
            {
                    // Other projectiles are new instances at the muzzle with its rotation.
                    bullet = Instantiate(playerWeapon.Bullet, shootPoint.position, shootPoint.rotation);
                if (playerWeapon.Weapon.WeaponType == 3)
                {
                    // A charged shot scales with gather: at full charge 2.5 the bullet's scale is
                    // 0.5 and its base damage is 2.5 times larger.
                    float size = 0.2f * gather;
                    bullet.transform.localScale = new Vector3(size, size, size);
                    bullet.GetComponent<SciFiProjectileScript>().attack = (int)((playerWeapon.Weapon.Attack + gift.AddAttack) * gather*readlCritHeart + randomAttack);
                    
                }
                else
                {
                    bullet.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    bullet.GetComponent<SciFiProjectileScript>().attack = (int)((playerWeapon.Weapon.Attack + gift.AddAttack) *readlCritHeart + randomAttack);
                }
                int random = 0;
                if (randomRange)
                {
                    if (skill.SubDisperse)
                    {
                        random = UnityEngine.Random.Range(-weaponDisperse / 2, weaponDisperse / 2);
                    }
                    else
                    {
                        random = UnityEngine.Random.Range(-weaponDisperse, weaponDisperse);
                    }
                }
                
                // Spread only turns the bullet about the vertical axis; without randomRange the
                // offset is zero.
                bullet.transform.eulerAngles = new Vector3(bullet.transform.eulerAngles.x, bullet.transform.eulerAngles.y + random, bullet.transform.eulerAngles.z);
                bullet.GetComponent<SciFiProjectileScript>().moveDis = playerWeapon.Weapon.MoveDis;
                bullet.GetComponent<SciFiProjectileScript>().moveSpeed = playerWeapon.Weapon.MoveSpeed;
                bullet.GetComponent<SciFiProjectileScript>().skill = playerWeapon.Weapon.Skill;
                bullet.GetComponent<SciFiProjectileScript>().skill = CheckoutElementAdd();
                bullet.GetComponent<SciFiProjectileScript>().Seckill = skill.Seckill;
                // Only weapon ID 20 sets IsDelayExp on its projectiles.
                if (playerWeapon.Weapon.ID== "20")
                {
                    bullet.GetComponent<SciFiProjectileScript>().IsDelayExp = true;
                }
                bullet.GetComponent<SciFiProjectileScript>().Crit = isCrit;
                isCrit = false;
            }

            // Energy is spent per bullet, so pellet and burst shots pay once per projectile.
            if (!skill.Ex_energn)
            {
                GameManager.Instance.PlayerEnergy -= playerWeapon.Weapon.Expend;
            }
        }
        else
        {   
            Singleton<GlobalDatas>.Instance.InsValue("能量不足,请切换武器", Color.white, 20, transform.position, new Color(0, 0.5f, 1, 0.5f));
            AudioManager.Instance.PlayEffectMusic("outBullet");
            playerUi.TipsOutline();
        }
    }
    /// <summary>
    /// Chooses one locomotion animation: melee weapons use MeleeIdle or MeleeRun, others Idle, Run,
    /// Back, Left or Right based on how the model's facing differs from the movement heading. All
    /// bools are cleared first, and each branch sets exactly one.
    /// </summary>
    private void MoveAnim(float x, float y)
    {
        Vector3 nowAngle = new Vector3(0, CalculaAngle(x, y) - 90, 0); ;//当前角度

        // Example: a model facing yaw 90 toward a target while moving along +Z (heading 0) gives
        // 90, which selects Left.
        float downAngle = playerObj.transform.eulerAngles.y - nowAngle.y;//角度差值
        playerAnim.SetBool("Right", false);
        playerAnim.SetBool("Left", false);
        playerAnim.SetBool("Run", false);
        playerAnim.SetBool("Back", false);
        playerAnim.SetBool("MeleeRun", false);
        playerAnim.SetBool("MeleeIdle", false);
        playerAnim.SetBool("Idle", false);
        if (x == 0 && y == 0)
        {
            if (playerWeapon.Weapon.WeaponType == 0)
            {
                playerAnim.SetBool("MeleeIdle", true);
            }
            else
            {
                playerAnim.SetBool("Idle", true);
            }
        }
        else
        {
            if (playerWeapon.Weapon.WeaponType == 0)
            {
                playerAnim.SetBool("MeleeRun", true);
            }
            else
            {
                // Equal root and model angles mean the model is not turned toward a target, so the
                // player simply runs.
                if (transform.eulerAngles - playerObj.transform.eulerAngles == Vector3.zero)//判断真正的旋转角度
                {
                    playerAnim.SetBool("Idle", false);
                    playerAnim.SetBool("Run", true);
                }
                else//真正旋转的角度判断
                {
                    if ((downAngle >= 315 || downAngle < 45) && downAngle >= 0)
                    {
                        playerAnim.SetBool("Idle", false);
                        playerAnim.SetBool("Run", true);
                    }
                    else if (downAngle >= 135 && downAngle < 225)
                    {
                        playerAnim.SetBool("Idle", false);
                        playerAnim.SetBool("Back", true);
                    }
                    else if ((downAngle >= 225 && downAngle < 315) || (downAngle < 0))
                    {
                        playerAnim.SetBool("Idle", false);
                        playerAnim.SetBool("Right", true);
                    }
                    else if (downAngle >= 45 && downAngle < 135)
                    {
                        playerAnim.SetBool("Idle", false);
                        playerAnim.SetBool("Left", true);

                    }
                }
            }
      
        }
    }

    /// <summary>
    /// Turns joystick x and y into an angle in degrees; callers subtract 90 to get a yaw. For y at
    /// or above zero only x matters, mapping -1..1 to 0..180; for negative y the result lies in
    /// 180..360. Examples: (1,0) gives 180, (0,1) gives 90, (0,-1) gives 270, (-0.5,-0.5) gives
    /// 315.
    /// </summary>
    private float CalculaAngle(float _joyPositionX, float _joyPositionY)//计算角度
    {
        float firstQuadrantAngle = _joyPositionX * 90 + 90;
        float secondQuadrantAngle = _joyPositionY * 90 + 90;
        //第三象限
        if (secondQuadrantAngle < 90)
        {
            if (firstQuadrantAngle < 90)
            {
                return 270 + secondQuadrantAngle;

            }
            else if (firstQuadrantAngle >= 90)
            {
                return 90 + 90 + (90 - secondQuadrantAngle);
            }
        }
        return firstQuadrantAngle;
    }

    /// <summary>
    /// Public entry that starts the Explosion coroutine.
    /// </summary>
    public void DoExplosion() //触发爆炸
    {
        StartCoroutine(Explosion());
    }

    /// <summary>
    /// Starts a shot when the button or J goes down, only if not already shooting and still alive.
    /// The charge weapon starts only after the cooldown and begins the gauge and particle; type 4
    /// places the sight bead at the player; other types just set OnShoot for Update.
    /// </summary>
    private void ShootDown(GameObject obj)
    {
        if (!OnShoot && GameManager.Instance.PlayerHp > -gift.AddHp)//蓄力射击
        {
            if (playerWeapon.Weapon.WeaponType == 3)
            {
                if (shootTime <= 0)
                {
                    OnShoot = true;
                    gatherTime = gatherMaxTime;
                    if (gatherImg != null)
                    {
                        gatherImg.fillAmount = 0;
                        gatherImg.enabled = true;
                        gatherImg.DOBlendableColor(Color.red, gatherMaxTime + 0.4f);
                    }
                    // The charge particle is created under the muzzle the first time and then
                    // reused by toggling it active; ShootUp hides it.
                    if (gatherParticle_obj == null)
                    {
                        gatherParticle = Resources.Load<GameObject>("GamePrefabs/PlayerBullet/" + playerWeapon.Weapon.ChargeEffect);
                        gatherParticle_obj = Instantiate(gatherParticle, shootPoint);
                        gatherParticle_obj.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        gatherParticle_obj.SetActive(true);
                    }
                    // It grows from nothing to 0.2 over the full charge time, in step with the
                    // gauge.
                    gatherParticle_obj.transform.localScale = Vector3.zero;
                    gatherParticle_obj.transform.DOScale(0.2f, gatherMaxTime);
                }
            }
            else if (playerWeapon.Weapon.WeaponType == 4)
            {
                OnShoot = true;
                sightBead.SetActive(true);
                sightBead.transform.localPosition = new Vector3(transform.position.x, transform.position.y + 0.01f, transform.position.z);
            }
            else
            {
                OnShoot = true;
            }

        }
    }
    /// <summary>
    /// Ends a shot on release. Laser and charge weapons fire one bullet here if the cooldown is
    /// over and restart it; type 4 hides the bead and fires at its spot without restarting the
    /// cooldown. Nothing fires while rolling or exploding, and automatic types only stop.
    /// </summary>
    public void ShootUp(GameObject obj)
    {
        if (OnShoot)
        {
            OnShoot = false;
            playerAnim.SetBool("Shoot", false);
            if (!OnExplosion && !OnSkill) //非爆炸时攻击,使用shoot父物体是为了坠落物体不移动攻击状态
            {
                if (shootTime <= 0) //射击间隔
                {
                    if (playerWeapon.Weapon.WeaponType == 2)
                    {
                        InstanceBullet();//子弹
                        shootTime = ShootDis * (float)playerWeapon.Weapon.ShootTime;
                    }
                    else if (playerWeapon.Weapon.WeaponType == 3)
                    {
                        InstanceBullet();//子弹
                        shootTime = ShootDis * (float)playerWeapon.Weapon.ShootTime;
                        if (gatherImg != null)
                        {
                            gatherImg.fillAmount = 0;
                            gatherImg.enabled = false;
                            // The gauge is reset to green so the next charge can tween it toward
                            // red again.
                            gatherImg.color = Color.green;
                        }
                        if (gatherParticle_obj != null)
                        {
                            gatherParticle_obj.SetActive(false);
                        }
                    }
                    else if (playerWeapon.Weapon.WeaponType == 4)
                    {
                        sightBead.SetActive(false);
                        InstanceBullet();//子弹
                    }

                }

                shootTime -= Time.deltaTime;

            }
        }
    }
    /// <summary>
    /// Turns the player into the ball for 0.6 seconds with the particle playing. If a roll started
    /// meanwhile, the roll's end restores the model, collider and scale instead, since each
    /// coroutine checks the other's flag before restoring.
    /// </summary>
    IEnumerator Explosion()//执行爆炸
    {
        if (GameManager.Instance.PlayerHp > -gift.AddHp)
        {
            OnExplosion = true;
            playerObj.SetActive(false);
            blockObj.SetActive(true);
            fartParticle.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(0.6f);
            if (!OnSkill)
            {
                blockObj.SetActive(false);
                playerObj.SetActive(true);
                fartParticle.GetComponent<ParticleSystem>().Stop();
                GetComponent<CapsuleCollider>().material.bounciness = 0;
                GetComponent<CapsuleCollider>().radius = 0.5f;
                transform.localScale = new Vector3(1f, 1f, 1f);
            }


            OnExplosion = false;
        }

    }
    /// <summary>
    /// Performs the roll: after paying MP it swaps in the ball, makes the collider bouncy,
    /// quadruples speed and grows scale and collider radius, then waits and undoes it all. Example:
    /// skillScale 100 with AddRollSize 50 gives radius 1.5 and 1.5x scale; skillTime 0.8 with
    /// AddRollDis 25 lasts 1.0 second.
    /// </summary>
    IEnumerator DoSkill()
    {
        skillList.Clear();
        int expend = skillExpend;
        if (skill.Half_EnduranceCost)
        {
            expend /= 2;
        }
        if (NoneEnemy)
        {
            expend = 0;
        }
        // Rolling needs enough effective MP (PlayerMp plus AddMp), a living player, no freeze and
        // Ex_energn off; the else branch shows the Ex_energn message when that skill is on and the
        // low-stamina message in every other case.
        if (GameManager.Instance.PlayerMp+gift.AddMp >= expend && GameManager.Instance.PlayerHp > -gift.AddHp && !IsFrozen&&!skill.Ex_energn) //耐力大于技能耐力,并且没有死亡
        {  //使用技能
            AudioManager.Instance.PlayEffectMusic("Health Pickup 5");
            GetComponent<CapsuleCollider>().material.bounciness = 1;
            GameManager.Instance.PlayerMp -= expend;//减少红蓝条
            playerObj.SetActive(false);
            blockObj.SetActive(true);
            OnSkill = true;
            fartParticle.GetComponent<ParticleSystem>().Play();
            speed *= 4;
            
            if (onJump) //坠落时.使用滚动爆炸,增加冲力 (为了产生滑行效果)
            {
                // Rolling while airborne adds a forward push along the player's facing for a
                // gliding start.
                GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 20000);  
            }
            GetComponent<CapsuleCollider>().radius = (skillScale + gift.AddRollSize) / 100f;
            // Scale is multiplied rather than set and reset to 1 at the end, so a roll expects to
            // start from scale 1.
            transform.localScale = transform.localScale * ((skillScale+ gift.AddRollSize) / 100f);
            yield return new WaitForSeconds(skillTime * (100 + gift.AddRollDis) / 100f);
            if (!OnExplosion)
            {
                playerObj.SetActive(true);
                blockObj.SetActive(false);
                fartParticle.GetComponent<ParticleSystem>().Stop();
                GetComponent<CapsuleCollider>().material.bounciness = 0;
                GetComponent<CapsuleCollider>().radius = 0.5f;
                transform.localScale = new Vector3(1f, 1f, 1f);
            }

            // Speed and OnSkill are restored even while an explosion is active, leaving the visual
            // restore to Explosion.
            speed /= 4;
            OnSkill = false;
        }
        else
        {
            if(skill.Ex_energn)
            {
                Singleton<GlobalDatas>.Instance.InsValue("无限能量，滚动已锁", Color.blue, 20, transform.position, Color.white);
            }
            else
            {
                Singleton<GlobalDatas>.Instance.InsValue("耐力不足,请等待恢复", Color.blue, 20, transform.position, Color.white);
            }
        }
    }

    /// <summary>
    /// Subtracts damage from PlayerHp unless rolling; with enemyAtk and Seckill any such hit ends
    /// the game at once.
    /// </summary>
    public void ToBeAttack(int value = 10, bool enemyAtk=false) //被攻击
    {
        if (!OnSkill)
        {
            GameManager.Instance.PlayerHp -= value;
            if (enemyAtk && skill.Seckill)//敌人攻击致死
            {
                UnitySingleton<GameManager>.Instance.GameOver();
            }
        }

    }
    /// <summary>
    /// Maintains the locked enemy. While shooting or auto-aiming with a ranged weapon, a living,
    /// visible target within shootMinDis is kept. Otherwise, every collimationMaxTime seconds it
    /// picks the nearest living enemy in line of sight within 100 units, hides every enemy's mark,
    /// and locks and marks the pick only if it is closer than shootMinDis.
    /// </summary>
    private void CheckoutTarget() //检测是否为有效目标
    {
        if (playerWeapon.Weapon.WeaponType != 0)
        {
            if (OnShoot || autoShoot)
            {

                if (hasTarget && target != null && !target.GetComponent<EnemyClass>().Status(EnemyStatus.DeadBody) && Vector3.Distance(transform.position, target.position) < shootMinDis && IsLookAtTarget(target.position))
                {
                    return;
                }
            }
        }

        if (collimationTime <= 0)
        {
            collimationTime = collimationMaxTime;
            // Starting at 100 caps the search radius; with no visible enemy in range dis stays 100
            // and hasTarget becomes false.
            float dis = 100;
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemyList.Count; i++)
            {
                if (UnitySingleton<GameManager>.Instance.EnemyList[i] != null)
                {
                    if (Vector3.Distance(transform.position, UnitySingleton<GameManager>.Instance.EnemyList[i].position) < dis)
                    {
                        if (UnitySingleton<GameManager>.Instance.EnemyList[i].gameObject != null)
                        {
                            if (!UnitySingleton<GameManager>.Instance.EnemyList[i].GetComponent<EnemyCon>().Status(EnemyStatus.DeadBody))
                            {
                                if (!IsLookAtTarget(UnitySingleton<GameManager>.Instance.EnemyList[i].position))
                                {
                                    continue;
                                }

                                dis = Vector3.Distance(transform.position, UnitySingleton<GameManager>.Instance.EnemyList[i].position);
                                target = UnitySingleton<GameManager>.Instance.EnemyList[i];
                            }
                        }
                    }
                }
                //先将前一个目标的透视图关闭
                if (UnitySingleton<GameManager>.Instance.EnemyList[i] != null)
                {
                    if(UnitySingleton<GameManager>.Instance.EnemyList[i].GetComponent<EnemyCon>().Mark!=null)
                    {
                        if (UnitySingleton<GameManager>.Instance.EnemyList[i].GetComponent<EnemyCon>().Mark.gameObject.activeSelf)
                        {
                            UnitySingleton<GameManager>.Instance.EnemyList[i].GetComponent<EnemyCon>().Mark.gameObject.SetActive(false);
                        }
                    }

                }
            }

            if (dis < shootMinDis)
            {
                hasTarget = true;
                target.GetComponent<EnemyCon>().Mark.gameObject.SetActive(true);
            }
            else
            {
                // target still points at the last pick; FixedUpdate and the sight bead use it only
                // when hasTarget is true.
                hasTarget = false;


            }
        }
        else
        {
            collimationTime -= Time.deltaTime;
        }
    }
    /// <summary>
    /// Starts the second skill only when its gauge is empty: it fills skill2Time for FixedUpdate to
    /// drain and halves ShootDis, which halves every cooldown, for skill2RealTime seconds before
    /// restoring it. With the defaults faster fire lasts 5 seconds of a 10 second cooldown.
    /// </summary>
    IEnumerator Skill2Start() //延长时间
    {
        if (skill2Time == 0 )
        {
            skill2Time = Skill2MaxTime;
            ShootDis /= 2;
            yield return new WaitForSeconds(skill2RealTime);
            ShootDis *= 2;
        }
    }
    /// <summary>
    /// Feeds autoShoot, which lets CheckoutTarget keep its lock without shooting.
    /// </summary>
    private void OnAutoChange(bool value) //自动瞄准更改
    {
        autoShoot = value;
    }
    private void ShakeCamera()
    {
        mainCamera.transform.DOShakePosition(0.05f, 0.2f, 10);
    }
    /// <summary>
    /// Line-of-sight test: casts from one unit above the player toward pos and returns true only
    /// when the first hit on layers 8 or 10 is tagged Enemy, so anything else on those layers in
    /// between blocks the lock.
    /// </summary>
    private bool IsLookAtTarget(Vector3 pos) //检测是否影响敌人
    {
        Ray ray = new Ray(new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z), pos - transform.position);
        if (Physics.Raycast(ray, out rayHit, 10000f, 1 << 10 | 1 << 8))
        {
            if ( rayHit.collider.tag == "Enemy")
            {
                Debug.DrawLine(ray.origin, rayHit.point, Color.red);
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Fires one spread bullet, waits 0.1 seconds and restarts itself with time reduced by one
    /// until time is 0, so a start value of n gives n+1 bullets.
    /// </summary>
    IEnumerator DelayShoot(int time)
    {
        InstanceBullet(true);
        yield return new WaitForSeconds(0.1f);
        if (time > 0)
        {
            time--;
            StartCoroutine(DelayShoot(time));
        }
    }

    public void DoInvincible()
    {
        StartCoroutine(Invincible());
    }
    /// <summary>
    /// Sets isInvincible for 0.5 seconds while fading each skinned mesh to 30 percent alpha, then
    /// clears it and fades back over 0.2 seconds. Renderer.material gives each renderer its own
    /// material instance, so only this player's meshes change.
    /// </summary>
    IEnumerator Invincible()
    {
        isInvincible = true;
        Material material;
        for (int i = 0; i < playerModel.childCount; i++)
        {
            if (playerModel.GetChild(i).GetComponent<SkinnedMeshRenderer>() != null)
            {
                material = playerModel.GetChild(i).GetComponent<SkinnedMeshRenderer>().material;
                // The blend mode is switched before the alpha tween, since opaque rendering
                // ignores alpha.
                SetMaterialRenderingMode(material, RenderingMode.Transparent);
                material.DOColor(new Color(material.color.r, material.color.g, material.color.b, 0.3f), 0.5f);
            }

        }
        yield return new WaitForSeconds(0.5f);
        isInvincible = false;
        for (int i = 0; i < playerModel.childCount; i++)
        {
            if (playerModel.GetChild(i).GetComponent<SkinnedMeshRenderer>() != null)
            {
                material = playerModel.GetChild(i).GetComponent<SkinnedMeshRenderer>().material;
                SetMaterialRenderingMode(material, RenderingMode.Opaque);
                material.DOColor(new Color(material.color.r, material.color.g, material.color.b, 1.0f), 0.2f);
            }

        }
        yield return new WaitForSeconds(0.2f);
    }
    /// <summary>
    /// 设置材质模式
    /// </summary>
    /// <param name="material">要设置的材质</param>
    /// <param name="renderingMode">要切换到的模式</param>
    public static void SetMaterialRenderingMode(Material material, RenderingMode renderingMode)
    {
        // Each mode sets the blend factors, depth write, keywords and render queue matching
        // Unity's Standard shader modes: opaque and cutout write depth without blending, cutout
        // adds alpha testing at queue 2450, and fade and transparent disable depth writes at queue
        // 3000, fade blending by source alpha and transparent using premultiplied alpha.
        switch (renderingMode)
        {
            case RenderingMode.Opaque:
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // -1 returns the material to its shader's default queue.
                material.renderQueue = -1;
                break;
            case RenderingMode.Cutout:
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.EnableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 2450;
                break;
            case RenderingMode.Fade:
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.EnableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
            case RenderingMode.Transparent:
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
        }
    }
    /// <summary>
    /// Rolls 1 to 100 for a passive element: PoisonAttack gives 3 on 1 to 10, otherwise FireAttack
    /// gives 1 on 11 to 20, otherwise FrozenAttack gives 2 on 21 to 30. Each chance is 10 percent
    /// and the passives are checked in that priority, so poison blocks fire and fire blocks frozen.
    /// A miss returns the weapon's own element.
    /// </summary>
    private int CheckoutElementAdd()
    {
        int randomElement = UnityEngine.Random.Range(1, 101);
        if (this.skill.PoisonAttack)
        {
            if (randomElement <= 10)
            {
           
                return 3;
            }
        }
        else
        {
            if (this.skill.FireAttack)//火属性
            {
                if (randomElement > 10 && randomElement <= 20)
                {

                    return 1;
                }
            }
            else if(this.skill.FrozenAttack)
            {
                if (randomElement > 20 && randomElement <= 30)
                {

                    return 2;
                }
            }
        }
        return playerWeapon.Weapon.Skill;//未触发被动元素时用武器自身的元素
    }
    /// <summary>
    /// Modes handled by SetMaterialRenderingMode; Invincible uses Transparent and Opaque.
    /// </summary>
    public enum RenderingMode
    {
        Opaque,
        Cutout,
        Fade,
        Transparent,
    }
    /// <summary>
    /// 获取ui的按键信息
    /// </summary>
    public void GetEasyTouch()
    {
        // Buttons are found once under EasyTouchControlsCanvas and cached; Awake calls this first,
        // so the canvas must already exist.
        if (skillBtn == null)
        {
            skillBtn = GameObject.Find("EasyTouchControlsCanvas/SkillBtn").GetComponent<Button>();
        }
        if (skill2Btn == null)
        {
            skill2Btn = GameObject.Find("EasyTouchControlsCanvas/Skill2Btn").GetComponent<Button>();
        }
        if (shootBtn == null)
        {
            shootBtn = GameObject.Find("EasyTouchControlsCanvas/ShootBtn").GetComponent<Button>();
        }
        if (fillImg == null)
        {
            fillImg = skill2Btn.transform.Find("FillImage").GetComponent<Image>();
        }
        // The roll button starts DoSkill by name only when no roll is running, like the U key.
        skillBtn.onClick.AddListener(
            () =>
            {
                if (!OnSkill)
                {
                    StartCoroutine("DoSkill");
                }
            });
        skill2Btn.onClick.AddListener(() =>
        {
            StartCoroutine("Skill2Start");
        });
        // The shoot button calls ShootDown on press and on pointer enter and ShootUp on release;
        // ShootDown ignores repeated calls while a shot is active.
        UguiEventListener.Get(shootBtn.gameObject).onDown = ShootDown;
        UguiEventListener.Get(shootBtn.gameObject).onEnter = ShootDown;
        UguiEventListener.Get(shootBtn.gameObject).onUp = ShootUp;
        mainCamera = Camera.main.gameObject;
        GetComponent<PlayerWeapon>().GetChangeWeaponBtn();
    }

    public void SetPointLight(bool isShow=false)
    {
        // Shows or hides the PointLight child; the default argument hides it.
        pointLight.SetActive(isShow);
    }

}
