/*
 * The object the player must protect. Start builds an HP slider at the model's HPsliderPoint with
 * a fixed caption and spawns its entry effect. Each hit lowers HP; at zero the model is hidden,
 * the destroy effect is spawned and GameManager.GameOver is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCon : PlayerAndEnemyClass
{
    /// <summary>
    /// 构造特效
    /// </summary>
    public InsEffect insEffect = InsEffect.LightBeam;//目前不提供外部调用
    public DestroyType destroyType = DestroyType.Triangle_NotATK;//只有破坏的时候才会使用
    #region 基础数据
    /// <summary>
    /// 血量
    /// </summary>
    public int HP = 1;
    private GameObject HPslider;
    private Transform thisModels;
    #endregion
    private void Start()
    {
        // Requires a child named "Models" with ModelDatas; otherwise Start throws before the
        // slider exists.
        thisModels = transform.Find("Models");
        HPslider = Singleton<GlobalDatas>.Instance.InsSlider(HP, thisModels.GetComponent<ModelDatas>().HPsliderPoint, Vector3.zero);
        //判断是哪个怪物，做出区分主要是UI界面表现不一样
        HPslider.GetComponentInChildren<Text>().text = "『 保护对象 』";
        InsEffect_Fun(insEffect);
    }

    /// <summary>
    /// 掉血
    /// </summary>

    /// <param name="atk">掉血数量</param>
    /// <param name="hit">命中图层（暂时用不到）</param>
    /// <param name="attackType">被攻击方式</param>
    /// <param name="color">受击颜色/轮廓颜色</param>
    /// <param name="color2">打字颜色/颜色2</param>
    public override void Hit(int atk, Transform hit, AttackType attackType, Color color, Color color2)
    {
        // HP is clamped at zero so the slider never goes negative. With HP 1 and atk 5, HP becomes
        // 0 and the game ends. A later hit at 0 runs the game-over branch again.
        HP = Mathf.Max(HP - atk, 0);
        HPslider.GetComponentInChildren<Slider>().value = HP;
        if (HP <= 0)
        {
            thisModels.gameObject.SetActive(false);
            InsDestroy_Fun(destroyType);
            UnitySingleton<GameManager>.Instance.GameOver();
        }
    }
}
