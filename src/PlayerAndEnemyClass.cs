/*
 * Base behaviour shared by player and enemy controllers. Its virtual status, attack, hit and death
 * hooks do nothing (Status returns false) until a subclass overrides them. The concrete helpers
 * spawn prefabs from "GamePrefabs/QXPrefab/" through ObjectPool or Resources. They attach buff
 * areas, guns, melee weapons, models and status effect objects to this transform. They also show
 * attack warnings and pick a new heading after hitting a wall. Guns keeps one gun object per
 * weapon type, so repeated use reactivates it instead of instantiating again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;

public class PlayerAndEnemyClass : MonoBehaviour
{
    /// <summary>
    /// 枪械集合
    /// </summary>
    public Dictionary<WeaponType, GameObject> Guns = new Dictionary<WeaponType, GameObject>();
    public WeaponDatas weaponDatas;
    #region 状态管理器
    /// <summary>
    /// 敌人状态管理器
    /// </summary>
    public virtual bool Status(EnemyStatus status) { return false; }
    /// <summary>
    /// 玩家状态管理器
    /// </summary>
    public virtual bool Status(PlayerStatus status) { return false; }
    /// <summary>
    /// 敌人状态改变函数
    /// </summary>
    public virtual void SetStatus(EnemyStatus status) { }
    /// <summary>
    /// 玩家状态改变函数
    /// </summary>
    public virtual void SetStatus(PlayerStatus status) { }
    #endregion
    #region 敌人攻击，玩家判定
    /// <summary>
    /// 玩家攻击敌人判定
    /// </summary>
    public virtual void AttackPlayer(Transform target,WeaponType wt,Vector3 Direction)
    { }
    /// <summary>
    /// 敌人攻击玩家判定
    /// </summary>
    /// <param name="target"></param>
    public virtual void AttackEnemy(Transform target) { }
    #endregion
    #region 后摇倒地
    /// <summary>
    /// 倒地（后摇）
    /// </summary>
    public virtual void BackSwing(bool isForced)
    { }
    #endregion    
    #region 掉血/死亡判定
    /// <summary>
    /// 掉血/死亡判定
    /// </summary>
    /// <param name="atk">攻击力</param>
    /// <param name="hit">图层</param>
    /// <param name="attackType">被攻击方式：0-正面，1-背后，2-击飞，3-击倒</param>
    /// <param name="color">可选 受击颜色</param>
    /// <param name="color2">可选 打字颜色</param>
    public virtual void Hit(int atk, Transform hit,AttackType attackType, Color color, Color color2)
    { }
    public virtual void Hit(int atk, Transform hit, WorldTxtDatas wtds)
    { }
    /// <summary>
    /// 死亡判定
    /// </summary>
    /// <param name="hp">怪物的血量</param>
    /// <param name="expoint">怪死亡时产生经验道具的坐标点</param>
    /// <param name="Isbounce">是否击退</param>
    /// <param name="isdown">是否击倒</param>
    public virtual void Death(int hp, Transform expoint, bool Isbounce, bool isdown)
    { }
    #endregion    
    #region 特效生成
    /// <summary>
    /// 獠牙前特效生成
    /// </summary>
    public void InsEffect_Fun(InsEffect effect)
    {
        // Smoke spawns 1 unit above the transform, LightBeam 0.5 below, and every other effect at
        // the transform position.
        Vector3 vector3 = transform.position;
        switch (effect)
        {
            case InsEffect.Smoke:
                vector3.y += 1;
                break;
            case InsEffect.LightBeam:
                vector3.y -= 0.5f;
                break;
        }
        // The pool is tried first. If Get throws, the prefab is instantiated directly at y = -99,
        // but only when IsReData is set; otherwise nothing is spawned.
        try
        {
            ObjectPool.instance.Get("QXPrefab/" + effect.ToString(), vector3, Quaternion.identity);
        }
        catch (System.Exception)
        {
            if (Singleton<GlobalDatas>.Instance.IsReData)
            {
                vector3.y = -99;//临时处理
                GameObject.Instantiate(Resources.Load<GameObject>("GamePrefabs/QXPrefab/" + effect.ToString()), vector3, Quaternion.identity);
            }
        }
    }    
    /// <summary>
    /// 范围增益区
    /// </summary>
    /// <param name="buffArea">增益类型</param>
    /// <param name="radius">半径</param>
    /// <returns></returns>
    public GameObject AreaExpand(string buffArea, float radius)
    {
        // The string "Null" means no area, and null is returned. The config entry is read twice:
        // once for the prefab name (Mode) and once for AreaCon data.
        if (buffArea != "Null")
        {
            GameObject buffObj = Instantiate(Resources.Load<GameObject>("GamePrefabs/QXPrefab/BuffArea/" + Singleton<CfgController>.
                Instance.ReadBuffArea(buffArea).Mode), transform, false);
            buffObj.GetComponent<AreaCon>().SetData(Singleton<CfgController>.Instance.ReadBuffArea(buffArea));
            buffObj.transform.localPosition = Vector3.zero;
            // The scale is the diameter on every axis, so a radius of 3 gives a scale of 6.
            buffObj.transform.localScale = new Vector3(radius * 2, radius * 2, radius * 2);
            return buffObj;
        }
        return null;
    }   
    
    /// <summary>
    /// 生成枪（可指定方向）
    /// </summary>
    public virtual void GunFire(WeaponDatas gf, Transform target)
    {
        // The first call for a weapon type builds the gun under gf.parent. It hands the gun the
        // bullet config and this object's EnemyCon, which is null if there is none, and then
        // caches it. Later calls only re-enable the cached gun.
        if (!Guns.ContainsKey(gf.wt))
        {
            GameObject Obj = GameObject.Instantiate(Resources.Load<GameObject>("GamePrefabs/QXPrefab/" + gf.wt.ToString()),
                 gf.parent, false);
            Obj.transform.localPosition = Vector3.zero;
            Obj.transform.localScale = Vector3.one;
            Obj.GetComponent<WeaponCon>().bulletCfg = gf.bulletCfg;
            Obj.GetComponent<WeaponCon>().ToTheEnemy = this.transform.GetComponent<EnemyCon>();
            Guns.Add(gf.wt, Obj);
        }
        else { Guns[gf.wt].gameObject.SetActive(true); }
        if (target != null)
        {
            // Aims at the centre of the target's collider, flattened to this object's own height,
            // so the body only turns about the vertical axis. The target must have a Collider.
            Vector3 Dir = target.GetComponent<Collider>().bounds.center;
            Dir.y = this.transform.position.y;
            transform.LookAt(Dir);
        }
    }
    /// <summary>
    /// 生成枪（指定方向）
    /// </summary>
    public virtual void GunFire(WeaponDatas gf, Vector3 Direction)
    {
        // This overload faces the body along Direction first. It zeroes the gun's local rotation
        // on both paths so the gun points where the body points.
        transform.forward = Direction;
        if (!Guns.ContainsKey(gf.wt))
        {
            GameObject Obj = GameObject.Instantiate(Resources.Load<GameObject>("GamePrefabs/QXPrefab/" + gf.wt.ToString()),
                 gf.parent, false);
            Obj.transform.localPosition = Vector3.zero;
            Obj.transform.localRotation = Quaternion.identity;
            Obj.transform.localScale = Vector3.one;
            Obj.GetComponent<WeaponCon>().bulletCfg = gf.bulletCfg;
            Obj.GetComponent<WeaponCon>().ToTheEnemy = this.transform.GetComponent<EnemyCon>();
            Guns.Add(gf.wt, Obj);
        }
        else
        {
            Guns[gf.wt].transform.localEulerAngles = Vector3.zero;
            Guns[gf.wt].gameObject.SetActive(true);
        }
    }
    #endregion    
    #region 碰撞墙壁获取新方向值（反射）
    /// <summary>
    /// 碰撞墙壁获取新方向值（反射）
    /// </summary>
    public Vector3 ReBoundDir(Transform tran, Vector3 normal)
    {
        // Only the rounded normal components are used, and x is checked before z. For example,
        // normal (0.8,0,0.6) rounds x to 1 and gives yaw 90 plus -10..9, while (0.3,0,-0.95)
        // rounds x to 0 and z to -1 and gives yaw 180 plus -10..9. If both round to 0, the current
        // angles are returned unchanged.
        Vector3 _V3 = tran.eulerAngles;

        if (Mathf.Round(normal.x) != 0)
        {
            if (Mathf.Round(normal.x) >= 1)
            {
                _V3.y = 90 + Random.Range(-10, 10);
            }
            else { _V3.y = -90 + Random.Range(-10, 10); }
        }
        else if (Mathf.Round(normal.z) != 0)
        {
            if (Mathf.Round(normal.z) >= 1)
            {
                _V3.y = Random.Range(-10, 10);
            }
            else { _V3.y = 180 + Random.Range(-10, 10); }
        }
        return _V3;
    }
    #endregion
    #region 模型加载
    /// <summary>
    /// 模型加载
    /// </summary>
    /// <param name="isnull">是否为空</param>
    /// <param name="thismodels">挂载模型脚本的店</param>
    public void InsModels(bool isnull, string modName, ref ModelDatas thismodels)
    {
        // With isnull, an existing model is kept, and only a missing one is filled with
        // Defeat_Mod. Without it, any existing model is destroyed and modName is loaded. Either
        // way the prefab must carry ModelDatas.
        if (isnull)
        {
            if (thismodels != null) { return; }
            thismodels = GameObject.Instantiate(
                Resources.Load<GameObject>("GamePrefabs/QXPrefab/Modelses/Defeat_Mod"), transform, false).GetComponent<ModelDatas>();
        }
        else
        {
            if (thismodels != null) { Destroy(thismodels.gameObject); }
            thismodels =
                GameObject.Instantiate(Resources.Load<GameObject>
            ("GamePrefabs/QXPrefab/Modelses/" + modName), transform, false).GetComponent<ModelDatas>();
        }
        thismodels.transform.localEulerAngles = Vector3.zero;
    }
    #endregion
    #region 攻击前摇
    /// <summary>
    /// 横冲前摇动画
    /// </summary>
    public virtual void Dash_Attack_Pre(ref Dictionary<WeaponType, GameObject> effects, WeaponType type)
    {
        // One effect per weapon type is created from Breakout_Pre whatever the type. It is resized
        // on every call from this object's x scale.
        if (effects.ContainsKey(type))
        {
            effects[type].SetActive(true); 
            Singleton<GlobalDatas>.Instance.EffectSize_Fun(effects[type].transform, transform.localScale.x);
        }
        else {
            effects.Add(type,
                GameObject.Instantiate(Resources.Load<GameObject>("GamePrefabs/QXPrefab/AttackPre/Breakout_Pre"), transform, false));
            Singleton<GlobalDatas>.Instance.EffectSize_Fun(effects[type].transform, transform.localScale.x);
        }
    }
    /// <summary>
    /// 爆炸前摇动画
    /// </summary>
    public virtual void Explode_Attack_Pre()
    {
        // A new warning object is created on each call; nothing is cached.
        var tran = GameObject.Instantiate(Resources.Load<GameObject>("GamePrefabs/QXPrefab/AttackPre/AttackPointTips"), transform, false);
        Singleton<GlobalDatas>.Instance.EffectSize_Fun(tran.transform, transform.localScale.x);
    }
    /// <summary>
    /// 跳跃前摇动画
    /// </summary>
    public virtual void Jump_Attack_Pre(ref NavMeshAgent navMeshAgent, Vector3 Tpoint, ref Vector3 JDpoint)
    {
        // Setting the speed to zero halts the agent. The warning marker and the landing point
        // JDpoint both take the target's x and z at this object's current height.
        navMeshAgent.speed = 0;
        //目标地点报警
        var tran = Singleton<GlobalDatas>.Instance.AttackPointTips_Fun(Tpoint, 1, Color.red);
        Singleton<GlobalDatas>.Instance.EffectSize_Fun(tran, transform.localScale.x);
        tran.transform.position = new Vector3(tran.transform.position.x, transform.position.y, tran.transform.position.z);
        //跳跃落点
        JDpoint = new Vector3(Tpoint.x, transform.position.y, Tpoint.z);
    }
    #endregion
    #region 物体爆炸粒子生成
    /// <summary>
    /// 物体爆炸粒子生成
    /// </summary>
    /// <returns></returns>
    public virtual GameObject InsDestroy_Fun(DestroyType destroyType)
    {
        if (destroyType != DestroyType.Null)
        {
            // DestroyType.Null spawns nothing and returns null.
            return ObjectPool.instance.Get("QXPrefab/" + destroyType.ToString(), transform.position, Quaternion.identity);
        }
        return null;
    }
    #endregion  
    #region 异常状态挂载
    public virtual void InsException(ExceptionStatus status, Vector3 point)
    {
        // An existing child with the pool clone name is reused, so repeating a status does not
        // stack effect objects. EnemyException later finds and returns the child by this same
        // name.
        Transform StTran = transform.Find(status.ToString() + "(Clone)");
        GameObject stObj;
        if (StTran == null)
        {
            stObj = ObjectPool.instance.Get("QXPrefab/Exception/" + status.ToString(), point, Quaternion.identity);
        }
        else { stObj = StTran.gameObject; }
        stObj.transform.parent = transform; stObj.transform.position = point;
        if (status == ExceptionStatus.Slow)
        {
            // Only the Slow effect is scaled to the owner's size.
            Singleton<GlobalDatas>.Instance.EffectSize_Fun(stObj.transform, transform.localScale.x);
        }
    }
    #endregion    
    #region 武器挂载（远程）
    public virtual void ReGun(WeaponDatas wd)
    {
        // For the listed ranged types, the gun is built or reused aimed at EnemyCon.Target and
        // then hidden immediately, so an attack later only has to re-enable it. This needs an
        // EnemyCon on the same object.
        switch (wd.wt)
        {
            case WeaponType.PistolGun:
            case WeaponType.ShotGun:
            case WeaponType.TenGun:
            case WeaponType.EightGun:
            case WeaponType.ShotRandomGun:
            case WeaponType.JetFlamesGun:
            case WeaponType.RoJetFlamesGun:
            case WeaponType.BulletGun:
            case WeaponType.TripleBullet:
            case WeaponType.CrowdBullet:
            case WeaponType.Shotgun:
            case WeaponType.LightBullet:
            case WeaponType.SplitiBullet:
            case WeaponType.TriangleBullet:
                GunFire(wd, GetComponent<EnemyCon>().Target);
                Guns[wd.wt].gameObject.SetActive(false);
                break;
            default:
                Debug.LogError("未收录该攻击武器：" + wd.wt.ToString());
                break;
        }
    }
    #endregion    
    #region 武器挂载（使用形式）
    public virtual void ReSword(WeaponDatas wd, ref GameObject toGame)
    {
        // The weapon is built only into an empty reference; a second call with the same filled
        // reference logs an error and leaves it untouched.
        if (toGame != null)
        {
            Debug.LogError("不能对toGame再次赋值");
            return;
        }
        //根据武器类型选择添加脚本
        toGame = GameObject.Instantiate(Resources.Load<GameObject>("GamePrefabs/QXPrefab/" + wd.wt.ToString()), wd.parent, false);
        switch (wd.wt)
        {
            case WeaponType.BreakoutSword:
            case WeaponType.StingSword:
            case WeaponType.ConBreakoutSword:
                toGame.transform.localPosition = Vector3.zero;
                toGame.transform.localEulerAngles = Vector3.zero;
                toGame.transform.localScale = Vector3.one;
                break;
            case WeaponType.BigShieldSword:
                // BigShieldSword returns early. It keeps the prefab's local transform, stays
                // active and does not get enemyClass.
                return;
            case WeaponType.MeleeSword:
                toGame.transform.localPosition = new Vector3(0, 0, 1);
                toGame.transform.localEulerAngles = Vector3.zero;
                toGame.transform.localScale = Vector3.one;
                //通过放大刀来适配模型
                Singleton<GlobalDatas>.Instance.EffectSize_Fun(toGame.transform, transform.localScale.x);//缩放
                break;
            case WeaponType.JumpSword://跳下即攻击
                // JumpSword sits at the collider centre lowered 0.5 in world space.
                toGame.transform.position = GetComponent<Collider>().bounds.center;
                toGame.transform.position = new Vector3(toGame.transform.position.x, toGame.transform.position.y - 0.5f, toGame.transform.position.z);
                toGame.transform.localEulerAngles = Vector3.zero;
                toGame.transform.localScale = Vector3.one;
                break;
            case WeaponType.RotaToRotaSword:
                toGame.transform.position = GetComponent<Collider>().bounds.center; break;
            case WeaponType.OexplodeSword:
            case WeaponType.FexplodeSword://头顶
                // The explode swords keep the prefab's own transform.
                break;
            // Unknown types are still instantiated and finish the setup below; only an error is
            // logged.
            default:
                Debug.LogError("未收录该攻击武器：" + wd.wt.ToString());
                break;
        }
        if (toGame.GetComponent<SwordCon>() != null)
        {
            toGame.GetComponent<SwordCon>().enemyClass =
                transform.GetComponent<EnemyCon>();
        }
        // The weapon is created hidden; the attack code is expected to activate it.
        toGame.SetActive(false);
    }
    #endregion
}
