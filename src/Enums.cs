/// <summary>
/// Shared enumerations that label states, kinds, messages and UI screens across scripts. For
/// example, the projectile checks EnemyStatus.DeadBody, reports hits as AttackType.Gun, sends
/// E_MessageType.BloodSuckingListener and maps its skill number to ExceptionStatus. Members take
/// implicit values counting up from 0 in declaration order. Inserting or reordering members
/// therefore changes any number already stored or compared.
/// </summary>
public enum ActionStatus
{
    Re,
    Run,
    Rig,
}

/// <summary>
/// Normal and instant-kill bullet hits on enemies are reported as Gun.
/// </summary>
public enum AttackType
{
    Sword,
    Gun,
    Mixed,
}

public enum AudioType
{
    Fight,
    UI,
    StartUi,
    CloseBGM,
    other,
}

public enum BreakType
{
    Null,
    Do,
    OnSkillm,
    Bullet,
    On,
}

public enum BulletType
{
    PistolsBullet,
    WaterDropBullet,
    BoxBullet,
    ShericalBullet,
    CapsuleBullet,
    TrackingBullet,
    SplitiBullet,
    HurlBullet,
    PerakBullet,
    BulletGun,
    LightBullet,
    TriangleBullet,
    CircleBullet,
    FlyingFloorBullet,
}

public enum CallMod
{
    Null,
    Add,
    Round,
    DeaIns,
}

public enum CameraStatus
{
    Folling,
    FreeAngle,
    Shanke,
    Chronos,
}

public enum DestroyType
{
    Boom_NotATK,
    Null,
    Triangle_NotATK,
    Smoke,
    Boom_ATK,
    Popcorn,
    none,
}

public enum Direction_enum
{
    Ahead,
    Rear,
    Left,
    Right,
}

public enum EAFstatus
{
    Idle,
    Ebb,
    EbbComplete,
    Flow,
    FlowComplete,
}

public enum E_AdsType
{
    Resurrection,
    Intensify,
}

public enum E_Audio
{
    Play,
    NotPlay,
}

public enum E_BuffArea
{
    Null,
    AttackUP_Area,
    SpeedUP_Area,
    HPheal_Area,
}

public enum E_DestroyType
{
    NoDestroy,
    ImmidiatelyDestroy,
    Delay,
}

/// <summary>
/// Keys passed to SendMessageCenter; the projectile sends BloodSuckingListener after each hit on a
/// live enemy.
/// </summary>
public enum E_MessageType
{
    PlayerStateListener,
    PlayerWeaponListener,
    GiftAddBtnListener,
    EnemyClearListener,
    BloodSuckingListener,
    PlayerSkillUiListener,
    GoldListener,
}

public enum E_PlayerGift
{
    Null,
    Hp,
    Mp,
    Energy,
    Attack,
    Speed,
    ShootDis,
    RollDis,
    RollSize,
}

public enum E_PropType
{
    Weapon,
    Supplies,
}

public enum E_ShowUIMode
{
    DoNothing,
    HideOther,
    HideAll,
}

public enum E_UIID
{
    NullUi,
    MainUi,
    LogoUi,
    StartUi,
    PlayerUi,
    LevelUi,
    LoadingUi,
    FailedUi,
    UpLevelUi,
    GetSkillUi,
    LoadingAnimUi,
    GameOverUi,
    SettingUi,
    DropSkillUi,
}

public enum E_UiRootType
{
    KeepAbove,
    Normal,
}

public enum Eaction
{
    Null,
    MoveZ,
    MoveX,
    AttackBack,
    AttackForward,
    AttackRight,
    AttackLeft,
}

public enum ElementType
{
    None,
    Fire,
    Frozen,
    Poison,
    Oil,
}

/// <summary>
/// A bullet skips any enemy in DeadBody, letting it fly past.
/// </summary>
public enum EnemyStatus
{
    Null,
    BackSwking,
    Hit,
    Bounce,
    Stalling,
    StallingEnd,
    DeadBody,
    Dash,
    Melee,
    Fexploed,
    Jump,
    Standby,
    Action,
    Oexplode,
    Drilling,
    RotaToRota,
    Attack,
    Stop,
    Loock,
}

public enum EnemyType
{
    Null,
    PlayFly,
    StopBuff,
    ZuDang,
}

/// <summary>
/// The projectile's skill codes 1, 2 and 3 select Burns, Frozen and Poison; Slow is not used by
/// that switch.
/// </summary>
public enum ExceptionStatus
{
    Null,
    Slow,
    Poison,
    Burns,
    Frozen,
    ExNull = Null,
}

public enum InsEffect
{
    Smoke,
    LightBeam,
    none,
}

public enum PlayerStatus
{
    Null,
    Move,
    ByPower,
}

public enum ProblemMode
{
    Close,
    Diy,
}

public enum SplitMode
{
    Ten,
    RL,
}

public enum WeaponType
{
    PistolGun,
    ShotGun,
    TenGun,
    EightGun,
    ShotRandomGun,
    JetFlamesGun,
    RoJetFlamesGun,
    BreakoutSword,
    BigShieldSword,
    StingSword,
    OexplodeSword,
    MeleeSword,
    FexplodeSword,
    JumpSword,
    ConBreakoutSword,
    RotaToRotaSword,
    LoockSword,
    BulletGun,
    TripleBullet,
    CrowdBullet,
    Shotgun,
    LightBullet,
    SplitiBullet,
    TriangleBullet,
}
