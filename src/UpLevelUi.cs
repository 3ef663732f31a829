/*
 * The talent shop of the start screen. Each row is a talent key that PlayerGift reads when a run
 * starts (PlayerPrefs AddHp ... AddRollSize) and shows that talent's level; its button spends
 * diamonds (PlayerPrefs "Coin") for one level, up to 5, and does nothing when diamonds are short.
 * A level costs what a talent point (SuppliesCfg "10") costs in gold in a run, at GameOverUi's rate
 * of 10 gold to 1 diamond. Back closes it and shows the start screen again with the new diamonds.
 */
using GameCore;
using UnityEngine;
using UnityEngine.UI;

public class UpLevelUi : BaseUi
{
    // 天赋的PlayerPrefs键,也是每一行的物体名
    private string[] giftKeys = { "AddHp", "AddMp", "AddEnergy", "AddAttack", "AddSpeed", "AddShootDis", "AddRollDis", "AddRollSize" };
    private Text[] levelTexts;
    private Button[] upBtns;
    private Text coinText;
    private Button backBtn;

    protected override void InitUiOnAwake()
    {
        base.InitUiOnAwake();
        levelTexts = new Text[giftKeys.Length];
        upBtns = new Button[giftKeys.Length];
        for (int i = 0; i < giftKeys.Length; i++)
        {
            levelTexts[i] = transform.Find(giftKeys[i] + "/LevelText").GetComponent<Text>();
            upBtns[i] = transform.Find(giftKeys[i] + "/UpBtn").GetComponent<Button>();
        }
        coinText = transform.Find("CoinCount").GetComponent<Text>();
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
    }

    protected override void InitDataOnAwake()
    {
        base.InitDataOnAwake();
        uiid = E_UIID.UpLevelUi;
        uiType.ShowUiMode = E_ShowUIMode.HideOther;
        uiType.UiRootType = E_UiRootType.Normal;
        uiType.audio = E_Audio.NotPlay;
        uiType.destroyType = E_DestroyType.ImmidiatelyDestroy;
        for (int i = 0; i < giftKeys.Length; i++)
        {
            string key = giftKeys[i];
            upBtns[i].onClick.AddListener(() => UpLevel(key));
        }
        backBtn.onClick.AddListener(() =>
        {
            ToCloseClick();
            //回到开始界面,刷新钻石数
            UiManager.Instance.ShowUI(E_UIID.StartUi);
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ShowValue();
    }

    // 花钻石升一级,满5级或钻石不够时不升
    private void UpLevel(string key)
    {
        int level = PlayerPrefs.GetInt(key);
        int coin = PlayerPrefs.GetInt("Coin");
        int price = Singleton<CfgController>.Instance.ReadSuppliesCfg("10").Price / 10;
        if (level >= 5 || coin < price)
        {
            return;
        }
        PlayerPrefs.SetInt("Coin", coin - price);
        PlayerPrefs.SetInt(key, level + 1);
        UnitySingleton<AudioManager>.Instance.PlayEffectMusic("ClickSound10");
        ShowValue();
    }

    private void ShowValue()
    {
        coinText.text = PlayerPrefs.GetInt("Coin").ToString();
        for (int i = 0; i < giftKeys.Length; i++)
        {
            levelTexts[i].text = PlayerPrefs.GetInt(giftKeys[i]) + "/5";
        }
    }
}
