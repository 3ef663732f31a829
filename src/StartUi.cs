/*
 * Start screen with start, continue-from-level, upgrade and settings buttons plus a coin count.
 * Each time it is enabled it resets GameManager's gold and resurrection flag, shows the Coin value
 * from PlayerPrefs and starts the start-screen music. It shows the continue button only when the
 * saved level is above 0. Both start paths write PlayerPrefs "Close", show PlayerUi and call
 * SceneController.LoadCloseScene; a new game first clears the save and uses 1.
 */
using GameCore;
using UnityEngine;
using UnityEngine.UI;

public class StartUi : BaseUi
{
    private Button startBtn;
    private Text coinCounntText;
    private Button upLevelBtn;
    private Button settingBtn;
    private Button backToLevelBtn;
    private Text levelText;

    protected override void InitUiOnAwake()
    {
        base.InitUiOnAwake();
        startBtn = transform.Find("StartBtn").GetComponent<Button>();
        coinCounntText = transform.Find("Coin/Bg/CoinCount").GetComponent<Text>();
        upLevelBtn = transform.Find("Coin/UpLevelBtn").GetComponent<Button>();
        settingBtn = transform.Find("Coin/SettingBtn").GetComponent<Button>();
        backToLevelBtn = transform.Find("BackToLevelBtn").GetComponent<Button>();
        levelText = transform.Find("BackToLevelBtn/LevelText").GetComponent<Text>();
    }
    protected override void InitDataOnAwake()
    {
        base.InitDataOnAwake();
        uiid = E_UIID.StartUi;
        uiType.ShowUiMode = E_ShowUIMode.HideAll;
        uiType.UiRootType = E_UiRootType.Normal;
        uiType.audio = E_Audio.NotPlay;
        uiType.destroyType = E_DestroyType.NoDestroy;
        startBtn.onClick.AddListener(StartGame);
        upLevelBtn.onClick.AddListener(() =>
        {
            UiManager.Instance.ShowUI(E_UIID.UpLevelUi, true);
        });
        settingBtn.onClick.AddListener(() =>
        {
            UiManager.Instance.ShowUI(E_UIID.SettingUi, true);
            UnitySingleton<AudioManager>.Instance.PlayEffectMusic("ClickSound10");
        });
        backToLevelBtn.onClick.AddListener(BackToLevel);
    }
    private void BackToLevel()
    {
        // Resuming sets "Close" to the saved level, which PlayerUi.ShowGoods also reads for its
        // price surcharge.
        PlayerPrefs.SetInt("Close", UnitySingleton<DataManager>.Instance.userData.level);
        UnitySingleton<AudioManager>.Instance.PlayEffectMusic("ClickSound10");
        UiManager.Instance.ShowUI(E_UIID.PlayerUi, true);
        Singleton<SceneController>.Instance.LoadCloseScene();
    }
    private void StartGame()
    {
        UnitySingleton<DataManager>.Instance.userData.ClearData();
        UnitySingleton<DataManager>.Instance.SaveUserData();
        // A new game always starts from "Close" 1, after the save has been cleared and written.
        PlayerPrefs.SetInt("Close", 1);
        UnitySingleton<AudioManager>.Instance.PlayEffectMusic("ClickSound10");
        UiManager.Instance.ShowUI(E_UIID.PlayerUi, true);
        Singleton<SceneController>.Instance.LoadCloseScene();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        UnitySingleton<GameManager>.Instance.isResurrection = false;
        coinCounntText.text = PlayerPrefs.GetInt("Coin").ToString();
        UnitySingleton<GameManager>.Instance.Gold = 0;
        UnitySingleton<AudioManager>.Instance.PlayAllBGMs(AudioType.StartUi);
        // A saved level of 0 or below hides the continue button; otherwise the button is shown
        // with its level label.
        if (UnitySingleton<DataManager>.Instance.userData.level <= 0)
        {
            backToLevelBtn.gameObject.SetActive(false);
        }
        else
        {
            backToLevelBtn.gameObject.SetActive(true);
            InitBackLevel();
        }
    }

    private void InitBackLevel()
    {
        int level = UnitySingleton<DataManager>.Instance.userData.level;
        // Levels are grouped four to a chapter. Level 6 gives (5/4+1)-(5%4+1) = 2-2, level 4 gives
        // 1-4, and level 5 gives 2-1.
        levelText.text = ((level - 1) / 4 + 1) + "-" + ((level - 1) % 4 + 1);
    }
}
