/*
 * Drives the in-game HUD: health, mana and energy bars with their numbers, gold, two weapon icons,
 * a row of skill slots, volume sliders, a pause panel and a corner shop prompt. Other game code
 * pushes changes through SendMessageCenter. OnEnable subscribes SetState, ReFreshWeaponIcon,
 * InitPlayerSkillIcon and CheckoutGoldCount, and OnDisable removes them, so each handler reads the
 * current values from GameManager, the Player object or config when its message arrives. The
 * Player object is looked up by name when needed and cached in player. Pausing sets Time.timeScale
 * to 0, and both the continue and back buttons set it back to 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameCore;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUi : BaseUi
{
    /// <summary>
    /// 血量进度条
    /// </summary>
    private Slider hpSlider;
    /// <summary>
    /// 血量显示
    /// </summary>
    private Text hpText;
    /// <summary>
    /// 最大血量显示
    /// </summary>
    private Text hpMaxText;
    /// <summary>
    /// 魔量进度条
    /// </summary>
    private Slider mpSlider;
    /// <summary>
    /// 魔量显示
    /// </summary>
    private Text mpText;
    /// <summary>
    /// 最大魔量显示
    /// </summary>
    private Text mpMaxText;

    /// <summary>
    /// 暂停按钮
    /// </summary>
    private Button stopBtn;
    /// <summary>
    /// 暂停按钮描边
    /// </summary>
    private Outline stopBtnLine;
    /// <summary>
    /// 暂停面板
    /// </summary>
    private GameObject stopPanel;
    /// <summary>
    /// 继续按钮
    /// </summary>
    private Button goonBtn;
    /// <summary>
    /// 返回按钮
    /// </summary>
    private Button backBtn;

    /// <summary>
    /// 怨气条
    /// </summary>
    private Slider energySlider;
    /// <summary>
    /// 怨气值显示
    /// </summary>
    private Text energyText;
    /// <summary>
    /// 怨气值显示
    /// </summary>
    private Text energyMaxText;

    private GameObject player;
    private Text addValue;
    /// <summary>
    /// Exposes the AddValueText label on the pause panel so other code can write to it; this class
    /// only assigns it.
    /// </summary>
    public Text AddValue { get => addValue; set => addValue = value; }
    /// <summary>
    /// 摇杆
    /// </summary>
    private GameObject easyTouch;
    
    /// <summary>
    /// 武器图标
    /// </summary>
    private Image gatherImg;
    private Image weapon1Img;
    private Image weapon2Img;
    /// <summary>
    /// Every sprite under GamePrefabs/Weapons/WeaponImages; ReFreshWeaponIcon matches them by
    /// sprite name against a weapon's configured PrefabName.
    /// </summary>
    private Sprite[] weaponSprite;
    /// <summary>
    /// PlayerWeapon of the Player, cached by the first ReFreshWeaponIcon call that finds the
    /// Player.
    /// </summary>
    private PlayerWeapon weapon;
    
    /// <summary>
    /// 技能列表
    /// </summary>
    private Transform skillParent;
    /// <summary>
    /// One Image per child of SkillList, in child order; InitPlayerSkillIcon also expects each
    /// child's first child to hold a Text for the skill name.
    /// </summary>
    private Image[] skillList;
    /// <summary>
    /// 怨气条描边
    /// </summary>
    private Outline energyOutline;
    /// <summary>
    /// 角落商店
    /// </summary>
    private GameObject shop;
    private Text goodsName;
    private Button buyBtn;
    /// <summary>
    /// Item last shown by ShowGoods, handed to PlayerWeapon.BuyWeapon when it is bought.
    /// </summary>
    private PropScript prop;
    /// <summary>
    /// Resting position of the shop prompt, captured once at Awake; ShowGoods slides the prompt up
    /// to this height.
    /// </summary>
    private Vector3 shopPos;
    private Text priceText;
    /// <summary>
    /// Price set by ShowGoods, surcharge included; the buy button compares gold against it.
    /// </summary>
    private int price;
    private Text goldText;
    /// <summary>
    /// Last gold value shown by CheckoutGoldCount, written to PlayerPrefs under "Gold" in
    /// OnDisable.
    /// </summary>
    private int goldCount;

    private Slider bgmSlider;
    private Slider voiceSlider;
    
    protected override void InitUiOnAwake()
    {
        base.InitUiOnAwake();
        hpSlider = GameTool.GetTheChildComponent<Slider>(gameObject, "HpSlider");
        hpText = GameTool.GetTheChildComponent<Text>(gameObject, "HpValue/NowText");
        hpMaxText = GameTool.GetTheChildComponent<Text>(gameObject, "HpValue/MaxText");

        mpSlider = GameTool.GetTheChildComponent<Slider>(gameObject, "MpSlider");
        mpText = GameTool.GetTheChildComponent<Text>(gameObject, "MpValue/NowText");
        mpMaxText = GameTool.GetTheChildComponent<Text>(gameObject, "MpValue/MaxText");

        energySlider = GameTool.GetTheChildComponent<Slider>(gameObject, "EnergySlider");
        energyText = GameTool.GetTheChildComponent<Text>(gameObject, "EnergyValue/NowText");
        energyMaxText = GameTool.GetTheChildComponent<Text>(gameObject, "EnergyValue/MaxText");
        
        stopBtn = GameTool.GetTheChildComponent<Button>(gameObject, "StopBtn");
        // GameObject.Find only finds active objects, so the pause panel and its children are
        // looked up before the panel is deactivated further down; after that it cannot be found
        // this way.
        stopPanel = GameObject.Find("StopPanel");
        goonBtn = GameTool.GetTheChildComponent<Button>(stopPanel, "GoonBtn");
        backBtn = GameTool.GetTheChildComponent<Button>(stopPanel, "BackBtn");
        AddValue = GameTool.GetTheChildComponent<Text>(stopPanel, "AddValueText");
        
        
        gatherImg = GameTool.GetTheChildComponent<Image>(gameObject, "GatherImg");
        stopPanel.SetActive(false);
        
        weapon1Img = GameTool.GetTheChildComponent<Image>(gameObject, "Weapon1");
        weapon2Img = GameTool.GetTheChildComponent<Image>(gameObject, "Weapon2");
        weaponSprite = Resources.LoadAll<Sprite>("GamePrefabs/Weapons/WeaponImages");

        skillParent = GameTool.GetTheChildComponent<Transform>(gameObject, "SkillList");
        // The array is sized from the child count, so adding or removing slot children in the
        // scene changes how many skills can be shown.
        skillList = new Image[skillParent.childCount];
        for (int i = 0; i < skillParent.childCount; i++)
        {
            skillList[i] = skillParent.GetChild(i).GetComponent<Image>();
        }
        energyOutline = GameTool.GetTheChildComponent<Outline>(gameObject, "EnergySliderBg");
        
        // The shop prompt is found here while it is still active; InitDataOnAwake hides it.
        shop = GameTool.FindTheChild(gameObject, "ShopTips").gameObject;
        goodsName = GameTool.GetTheChildComponent<Text>(shop, "GoodsName");
        buyBtn = GameTool.GetTheChildComponent<Button>(shop, "BuyBtn");
        shopPos = shop.transform.position;
        goldText = GameTool.GetTheChildComponent<Text>(gameObject, "GoldText");
        priceText = GameTool.GetTheChildComponent<Text>(buyBtn.gameObject, "PriceText");
        
        bgmSlider = GameTool.GetTheChildComponent<Slider>(gameObject, "BgmSlider");
        voiceSlider = GameTool.GetTheChildComponent<Slider>(gameObject, "VoiceSlider");


    }
    protected override void InitDataOnAwake()
    {
        base.InitDataOnAwake();
        uiid = E_UIID.PlayerUi;
        uiType.ShowUiMode = E_ShowUIMode.HideAll;
        uiType.UiRootType = E_UiRootType.Normal;
        uiType.audio = E_Audio.NotPlay;
        uiType.destroyType = E_DestroyType.NoDestroy;
        // Listeners are attached using references resolved in InitUiOnAwake, so those lookups must
        // already have run.
        stopBtn.onClick.AddListener(StopGame);
        goonBtn.onClick.AddListener(GoonGame);
        backBtn.onClick.AddListener(() =>
        {
            // Leaving from the pause panel clears and saves the user data before returning to the
            // start scene.
            UnitySingleton<DataManager>.Instance.userData.ClearData();
            UnitySingleton<DataManager>.Instance.SaveUserData();
            UnitySingleton<AudioManager>.Instance.PlayEffectMusic("ClickSound10");
            // The back button sits on the pause panel, which was opened with timeScale 0;
            // restoring 1 keeps the next scene from running frozen.
            Time.timeScale = 1f;
            UiManager.Instance.HideSingleUI(E_UIID.PlayerUi);
            LevelManager.Instance.Schedule = 0;
            Destroy(GameObject.Find("Player"));

            Singleton<SceneController>.Instance.LoadScene("StartScene", null);
        });
        
        shop.SetActive(false);
        
        buyBtn.onClick.AddListener(() =>
        {
            // The Player is looked up here because the prompt can be used before any other handler
            // has cached it.
            if (player == null)
            {
                player = GameObject.Find("Player");
            }
            // Gold is deducted whenever it covers the price, even when prop is null, and the
            // prompt is hidden afterwards in both cases.
            if (UnitySingleton<GameManager>.Instance.Gold >= price)
            {
                UnitySingleton<GameManager>.Instance.Gold -= price;
                if (prop != null)
                {
                    // IsGoods is cleared before the item is passed to BuyWeapon.
                    prop.IsGoods = false;
                    player.GetComponent<PlayerWeapon>().BuyWeapon(prop);
                }

                HideGoods();
            }
            else
            {
                // When gold is short, a red floating message is spawned at the player's position
                // and the prompt stays open.
                Singleton<GlobalDatas>.Instance.InsValue("金币不足!", Color.red, 20,
                    player.transform.position, new Color(1, 1, 1, 0.5f));   
            }
        });
        // The sliders write straight to AudioManager; OnEnable sets them to AudioManager's current
        // values, which fires these handlers with the same values.
        bgmSlider.onValueChanged.AddListener(SetBgm);
        voiceSlider.onValueChanged.AddListener(SetVoice);
    }

    protected override void OnEnable()
    {
        int goldCount = PlayerPrefs.GetInt("Gold");
        // Each AddMessageListener here has a matching RemoveMessageListener in OnDisable. Adding
        // one without the other would leave a handler attached to a disabled UI or register it
        // twice.
        SendMessageCenter.AddMessageListener(E_MessageType.PlayerStateListener, SetState);
        SendMessageCenter.AddMessageListener(E_MessageType.PlayerWeaponListener, ReFreshWeaponIcon);
        SendMessageCenter.AddMessageListener(E_MessageType.PlayerSkillUiListener, InitPlayerSkillIcon);
        SendMessageCenter.AddMessageListener(E_MessageType.GoldListener, CheckoutGoldCount);
        // Shows the current gold immediately instead of waiting for the next GoldListener message.
        CheckoutGoldCount();
        bgmSlider.value = UnitySingleton<AudioManager>.Instance.MusicValue;
        voiceSlider.value = UnitySingleton<AudioManager>.Instance.AudioValue;
        if (player == null)
        {
            player = GameObject.Find("Player"); 
        }

        if (player != null)
        {
            // When the player's PlayerSkill has Ex_energn set, the SkillBtn under the joystick
            // canvas is hidden; the null check skips it if it is already inactive.
            if (player.GetComponent<PlayerSkill>().Ex_energn)
            {
                if (GameObject.Find("EasyTouchControlsCanvas/SkillBtn") != null)
                {
                    GameObject.Find("EasyTouchControlsCanvas/SkillBtn").SetActive(false);
                }   
            }
        }
       
    }
    protected override void OnDisable()
    {
        SendMessageCenter.RemoveMessageListener(E_MessageType.PlayerStateListener, SetState);
        SendMessageCenter.RemoveMessageListener(E_MessageType.PlayerWeaponListener, ReFreshWeaponIcon);
        SendMessageCenter.RemoveMessageListener(E_MessageType.PlayerSkillUiListener, InitPlayerSkillIcon);
        SendMessageCenter.RemoveMessageListener(E_MessageType.GoldListener, CheckoutGoldCount);
        // Persists the value last shown by CheckoutGoldCount.
        PlayerPrefs.SetInt("Gold", goldCount);
    }

    /// <summary>
    /// Unity calls this with true when the app is paused or sent to the background, which opens the
    /// pause panel.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            StopGame();
        }
    }

    /// <summary>
    /// 当有消息 血量 魔量发生变化时 就会触发此方法 将参数更新到ui上
    /// </summary>
    public void SetState()
    {
        // Each bar shows GameManager's raw value plus the PlayerGift bonus, on both current and
        // max. For example, 50/100 HP with AddHp 20 displays 70/120 and fills the bar to about
        // 0.58.
        if (player == null)
        {
            player = GameObject.Find("Player"); 
        }
        if (player != null)
        {
            PlayerGift playerGift = player.GetComponent<PlayerGift>();
            // 更新血量显示
            double hpValue = Convert.ToDouble(UnitySingleton<GameManager>.Instance.PlayerHp + playerGift.AddHp) /
                             Convert.ToDouble(UnitySingleton<GameManager>.Instance.MaxHp + playerGift.AddHp);
            // The ratio is computed in double. Once current HP plus its bonus is 0 or below,
            // GameOver runs, and the remaining bars are still updated afterwards.
            if (hpValue <= 0)
            {
                UnitySingleton<GameManager>.Instance.GameOver();

            }
            double mpValue = Convert.ToDouble(UnitySingleton<GameManager>.Instance.PlayerMp + playerGift.AddMp) /
                             Convert.ToDouble(UnitySingleton<GameManager>.Instance.MaxMp + playerGift.AddMp);
            hpSlider.value = (float)hpValue;
            hpMaxText.text = (playerGift.AddHp + UnitySingleton<GameManager>.Instance.MaxHp).ToString();
            hpText.text = (playerGift.AddHp + UnitySingleton<GameManager>.Instance.PlayerHp).ToString();
            mpSlider.value = (float)mpValue;
            mpMaxText.text = (playerGift.AddMp + UnitySingleton<GameManager>.Instance.MaxMp).ToString();
            mpText.text = (playerGift.AddMp + UnitySingleton<GameManager>.Instance.PlayerMp).ToString();
            
            // 更新能量显示
            double energyValue =
                Convert.ToDouble(UnitySingleton<GameManager>.Instance.PlayerEnergy + playerGift.AddEnergy) / Convert.ToDouble(UnitySingleton<GameManager>.Instance.MaxEnergy + playerGift.AddEnergy);
            // Energy uses the same scheme: the bonus is added to both current and max before
            // dividing.
            energySlider.value = (float)energyValue;
            energyText.text = (UnitySingleton<GameManager>.Instance.PlayerEnergy + playerGift.AddEnergy).ToString();
            energyMaxText.text = (UnitySingleton<GameManager>.Instance.MaxEnergy + playerGift.AddEnergy).ToString();
        }
    }

    #region 暂停界面按钮时间
    private void StopGame()
    {
        UnitySingleton<AudioManager>.Instance.PlayEffectMusic("ClickSound10");
        // The joystick canvas is cached in easyTouch so GoonGame can reactivate it, because an
        // inactive object can no longer be found by name.
        easyTouch = GameObject.Find("EasyTouchControlsCanvas");
        if (easyTouch != null)
        {
            easyTouch.SetActive(false);     //解决暂停后、摇杆还能被拖到的问题
        }
        stopPanel.SetActive(true);
        SendMessageCenter.SendMessage(E_MessageType.GiftAddBtnListener);        //将赠予的数值发给暂停界面
        GameObject.Find("Player").GetComponent<PlayerGift>().InitGiftEneity();
        // timeScale is set last, after the panel opens and the gift message goes out; GoonGame or
        // the back button must reset it to 1.
        Time.timeScale = 0f;
    }

    private void GoonGame()
    {
        // Continuing also clears and saves the user data before the joystick and time scale are
        // restored.
        UnitySingleton<DataManager>.Instance.userData.ClearData();
        UnitySingleton<DataManager>.Instance.SaveUserData();
        UnitySingleton<AudioManager>.Instance.PlayEffectMusic("ClickSound10");
        if (easyTouch != null)
        {
            easyTouch.SetActive(true);
        }

        stopPanel.SetActive(false);
        Time.timeScale = 1f;
    }
    #endregion

    /// <summary>
    /// 获取怨气值显示中的图片，为收集过程提供服务
    /// </summary>
    /// <returns></returns>
    public Image GetGatherImg()
    {
        return gatherImg;
    }

    private void ReFreshWeaponIcon()
    {
        // Without a Player the call returns early, and both icons keep their current sprites.
        if (weapon == null)
        {
            player = GameObject.Find("Player");
            if (player != null)
            {
                weapon = GameObject.Find("Player").GetComponent<PlayerWeapon>();
            }
            else
            {
                return;
            }
        }
        // Every sprite is checked against both slots. A weapon id of "0" skips that slot, and a
        // slot whose configured PrefabName matches no sprite name is also left unchanged.
        for (int i = 0; i < weaponSprite.Length; i++)
        {
            if (weapon.WeaponId!="0"&&Singleton<CfgController>.Instance.ReadWeaponCfg(weapon.WeaponId).PrefabName.Equals(weaponSprite[i].name))
            {
                weapon1Img.sprite = weaponSprite[i];
            }
            if (weapon.BackWeaponId!="0"&&Singleton<CfgController>.Instance.ReadWeaponCfg(weapon.BackWeaponId).PrefabName.Equals(weaponSprite[i].name))
            {
                weapon2Img.sprite = weaponSprite[i];
            }
        }
    }

    public void InitPlayerSkillIcon()
    {
        PlayerSkill skill=GameObject.Find("Player").GetComponent<PlayerSkill>();
        string skillIconName = "";
        string skillName = "";
        if (skill != null)
        {
            // All slots are emptied first (no sprite, fully transparent, blank name), so skills no
            // longer in the list do not keep their old icons.
            for (int i = 0; i < skillList.Length; i++)
            {
                skillList[i].sprite = null;
                skillList[i].color = new Color(1,1,1,0);
                skillList[i].transform.GetChild(0).GetComponent<Text>().text = "";
            }
            // Each skill takes the first slot whose sprite is still null; once every slot holds a
            // sprite, further skills find no free slot and are not shown.
            foreach (var sk in skill.skillList)
            {
                skillIconName = Singleton<CfgController>.Instance.ReadPlayerSkill(sk).IconName;
                skillName = Singleton<CfgController>.Instance.ReadPlayerSkill(sk).Name;
                for (int i = 0; i < skillList.Length; i++)
                {
                    if (skillList[i].sprite==null)
                    {
                        skillList[i].sprite=Resources.Load<Sprite>("GamePrefabs/SkillIcons/"+skillIconName);
                        skillList[i].color = new Color(1, 1, 1, 1);
                        skillList[i].transform.GetChild(0).GetComponent<Text>().text = skillName;
                        break;
                    }
                }

            }
        }
    }

    public void GetSkill()
    {
        UnitySingleton<UiManager>.Instance.ShowUI(E_UIID.GetSkillUi, false);
    }
    
    /// <summary>
    /// 摇杆满时，能量条，加速特效加光，并进行提示
    /// </summary>
    public void TipsOutline()
    {
        // Fades the energy outline to invisible over 0.3 s, then back to full over 0.1 s, giving a
        // single blink.
        ShortcutExtensions46.DOFade(energyOutline, 0, 0.3f).OnComplete(() =>
        {
            ShortcutExtensions46.DOFade(energyOutline, 1, 0.1f);
        });
    }
    /// <summary>
    /// 显示商品
    /// </summary>
    /// <param name="prop"></param>
    public void ShowGoods(PropScript prop)
    {
        string name = "";
        // Supplies read their name and price from the supplies config; every other prop type is
        // read from the weapon config.
        if (prop.PropType==E_PropType.Supplies)
        {
            name = Singleton<CfgController>.Instance.ReadSuppliesCfg(prop.PropId).Name;
            price = Singleton<CfgController>.Instance.ReadSuppliesCfg(prop.PropId).Price;
        }
        else
        {
            name = Singleton<CfgController>.Instance.ReadWeaponCfg(prop.PropId).Name;    
            price = Singleton<CfgController>.Instance.ReadWeaponCfg(prop.PropId).Price;
        }

        // Adds 20 gold per level past the first, read from PlayerPrefs "Close". A base price of
        // 100 at Close 3 becomes 100 + 2 × 20 = 140, and Close 1 adds nothing.
        price += (PlayerPrefs.GetInt("Close") - 1) * 20;
        this.prop = prop;
        shop.SetActive(true);
        goodsName.text = name;
        priceText.text = price + "金币";
        // The prompt starts 200 units below its saved height at the horizontal screen centre and
        // tweens up to shopPos.y over 0.5 s.
        shop.transform.position = new Vector3(Screen.width / 2, shopPos.y - 200,
            shopPos.z);
        shop.transform.DOMove(new Vector3(Screen.width / 2, shopPos.y + 0,
            shopPos.z), 0.5f);
    }

    public void HideGoods()
    {
        shop.SetActive(false);
    }

    public void StopBtnTips()
    {
        // The outline fades in here, then the coroutine alternates it every 0.5 s, so the button
        // blinks three times and ends faded out about 3 s later.
        stopBtnLine = stopBtn.GetComponent<Outline>();
        ShortcutExtensions46.DOFade(stopBtnLine, 1, 0.5f);
        StartCoroutine("StopBtnTipsAgain");
    }

    IEnumerator StopBtnTipsAgain()
    {
        yield return new WaitForSeconds(0.5f);
        ShortcutExtensions46.DOFade(stopBtnLine, 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ShortcutExtensions46.DOFade(stopBtnLine, 1, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ShortcutExtensions46.DOFade(stopBtnLine, 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ShortcutExtensions46.DOFade(stopBtnLine, 1, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ShortcutExtensions46.DOFade(stopBtnLine, 0, 0.5f);
    }

    public void CheckoutGoldCount()
    {
        // The value is kept in goldCount so OnDisable can save it.
        goldCount = UnitySingleton<GameManager>.Instance.Gold;
        goldText.text = goldCount.ToString();
    }

    private void SetBgm(float value)
    {
        UnitySingleton<AudioManager>.Instance.SetMusicValue(value);
    }

    private void SetVoice(float value)
    {
        UnitySingleton<AudioManager>.Instance.SetVoliceValue(value);
    }
}
