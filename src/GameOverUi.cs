/*
 * Result screen: each enable pauses time, stops background music and fills its texts from
 * GameManager, with the clear time and a random win clip or the Enemyhit text and a loss clip,
 * then converts the run's Coin and a tenth of Gold into diamonds added to the stored Coin pref.
 * Back unpauses and returns to StartScene; the ad button requests a revival.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUi : BaseUi
{
    private Button backBtn;
    private Text topText;
    private Text tips1;
    private Text tips2;
    private Button adsBtn;
    private AudioClip[] winAudio;
    //游戏结束界面上的文字内容
    private string tipsStr1 = "";
    private string tipsStr2 = "";
    /// <summary>
    /// 引用组件等初始化工作
    /// </summary>
    protected override void InitUiOnAwake()
    {
        base.InitUiOnAwake();
        backBtn = GameTool.GetTheChildComponent<Button>(gameObject, "BackBtn");
        topText = GameTool.GetTheChildComponent<Text>(gameObject, "TopTips");
        tips1 = GameTool.GetTheChildComponent<Text>(gameObject, "Tips1");
        tips2 = GameTool.GetTheChildComponent<Text>(gameObject, "Tips2");
        adsBtn = GameTool.GetTheChildComponent<Button>(gameObject, "WatchAdsBtn");
        winAudio = Resources.LoadAll<AudioClip>("Audio/EffectAudio/Winner");
    }

    /// <summary>
    /// UI 刚初始化时 初始化参数记录状态等方法
    /// </summary>
    protected override void InitDataOnAwake()
    {
        base.InitDataOnAwake();
        uiid = E_UIID.GameOverUi;
        uiType.ShowUiMode = E_ShowUIMode.DoNothing;
        uiType.UiRootType = E_UiRootType.KeepAbove;
        uiType.audio = E_Audio.NotPlay;
        uiType.destroyType = E_DestroyType.ImmidiatelyDestroy;
        // The handler first restores timeScale, which SetGameOverType set to 0, then swaps screens
        // and loads StartScene synchronously.
        backBtn.onClick.AddListener(() =>
        {
            //更改游戏流速
            Time.timeScale = 1;
            //关闭游戏结束界面
            UnitySingleton<GameCore.UiManager>.Instance.HideSingleUI(uiid);
            //展示游戏开始界面
            UnitySingleton<GameCore.UiManager>.Instance.ShowUI(E_UIID.StartUi);
            UnitySingleton<AudioManager>.Instance.PlayEffectMusic("ClickSound10");
            Destroy(GameObject.Find("Player"));
            //搬到开始场景
            Singleton<SceneController>.Instance.LoadScene("StartScene");
        });
        adsBtn.onClick.AddListener(WatchAds);
    }
    private void WatchAds()
    {
        // AdsType is set before either branch so it is already Resurrection when OnVideoComplete
        // runs; with ads off that method is called directly, skipping the video.
        UnitySingleton<AdsController>.Instance.AdsType = E_AdsType.Resurrection;
        if (UnitySingleton<AdsController>.Instance.AdsIsOn)
            UnitySingleton<AdsController>.Instance.ShowAds();
        else
            UnitySingleton<AdsController>.Instance.OnVideoComplete();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        SetGameOverType();
    }
    /// <summary>
    /// 设置游戏结束界面样式
    /// </summary>
    private void SetGameOverType()
    {
        Time.timeScale = 0;
        UnitySingleton<AudioManager>.Instance.PlayAllBGMs(AudioType.CloseBGM);
        int addCoin;
        if (UnitySingleton<GameManager>.Instance.IsWin)
        {
            //通关
            tipsStr1 = "通关时间:" + UnitySingleton<GameManager>.Instance.GetGameTime();
            tips1.text = tipsStr1;
            int soundIndex = Random.Range(0, winAudio.Length);
            UnitySingleton<AudioManager>.Instance.PlayEffectMusic(winAudio[soundIndex]);
            adsBtn.gameObject.SetActive(false);
        }
        else
        {
            //被杀
            tipsStr1 = UnitySingleton<GameManager>.Instance.Enemyhit + " 击杀了你";
            tips1.text = tipsStr1;
            UnitySingleton<AudioManager>.Instance.PlayEffectMusic("Game Over 5");
            // The revival offer appears only on a loss and only while isResurrection is false.
            if (!UnitySingleton<GameManager>.Instance.isResurrection)
            {
                adsBtn.gameObject.SetActive(true);
            }
            else
            {
                adsBtn.gameObject.SetActive(false);
            }
        }
        //金币计算
        addCoin = UnitySingleton<GameManager>.Instance.Coin;
        addCoin += UnitySingleton<GameManager>.Instance.Gold / 10;
        UnitySingleton<GameManager>.Instance.Gold = 0;
        tipsStr2 = "获得钻石:" + addCoin;
        tips2.text = tipsStr2;
        addCoin += PlayerPrefs.GetInt("Coin");
        PlayerPrefs.SetInt("Coin", addCoin);
        // The game timer is reset only after the win branch has read it with GetGameTime.
        UnitySingleton<GameManager>.Instance.SetTime(0);
    }
}
