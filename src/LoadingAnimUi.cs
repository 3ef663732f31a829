/*
 * Runs the loading screen. On enable it fills the level sliders from saved progress and starts
 * loading the scene named by SceneController with activation held back. FixedUpdate moves the
 * shown percentage toward the real progress two points at a time. When the chosen slider is full,
 * it lets the scene activate, hides itself after 0.2 seconds and runs the SceneController callback
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LoadingAnimUi : BaseUi
{
    /// <summary>
    /// Static, so other code can read the name of the scene being loaded.
    /// </summary>
    public static string levelSceneName;

    private Transform sliderTras;
    private Slider loadSlider;
    private Text loadText;
    private AsyncOperation asyn;
    // sliders[0]代表第一关
    private Slider[]  sliders = new Slider[12];
    // 实际加载的进度
    private int trueLoading;
    // 显示的加载进度
    private int showLoading;
    // 当前解锁了多少关
    private int level;
    // 数字加载显示的随机偏移
    private int randomLoading;
    /// <summary>
    /// Expects at least 12 children under LevelSlider, one per entry of sliders; fewer children
    /// throw an index error.
    /// </summary>
    protected override void InitUiOnAwake()
    {
        base.InitUiOnAwake();
        loadText = GameTool.GetTheChildComponent<Text>(gameObject, "LoadingText");
        sliderTras = transform.Find("LevelSlider");
        for (int i = 0; i < sliders.Length; i++)
        {
            sliders[i] = sliderTras.GetChild(i).GetComponent<Slider>();
        }
    }
    protected override void InitDataOnAwake()
    {
        base.InitDataOnAwake();
        uiid = E_UIID.LoadingAnimUi;
        uiType.ShowUiMode = E_ShowUIMode.DoNothing;
        uiType.UiRootType = E_UiRootType.Normal;
        uiType.audio = E_Audio.NotPlay;
        uiType.destroyType = E_DestroyType.ImmidiatelyDestroy;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        showLoading = 0;
        InitLevel();
        // (加载下一关)获取场景名称 进行跳转
        levelSceneName = Singleton<SceneController>.Instance.sceneNameAsync;
        // 异步跳转
        asyn = SceneManager.LoadSceneAsync(levelSceneName);
        // With activation held back, Unity stops the reported progress at 0.9 until this flag is
        // set to true.
        asyn.allowSceneActivation = false;
        // 生成随机加载数值
        randomLoading = UnityEngine.Random.Range(0, 6);
    }
    IEnumerator HideSelf()
    {
        yield return new WaitForSeconds(0.2f);
        UnitySingleton<GameCore.UiManager>.Instance.HideSingleUI(E_UIID.LoadingAnimUi);
    }


    // 固定时间进度条
    private void FixedUpdate()
    {
        if (asyn != null)
        {
            // 返回的真实进度
            if (asyn.progress < 0.9f)
            {
                // Progress below 0.9 maps to 0–89. At 0.9, loading has finished apart from
                // activation, so it counts as 100.
                trueLoading = (int)(asyn.progress * 100);
            }
            else
            {
                trueLoading = 100;
            }
            // 假装很卡的效果
            if (showLoading < trueLoading)
            {
                // Starting from 0, 50 steps bring the shown value to 100; an odd target such as 45
                // is passed by one, reaching 46.
                showLoading += 2;
            }

            loadSlider.value = showLoading / 100f;

            // 100 / 100f is exactly 1, so this check succeeds once the shown value reaches 100.
            if (loadSlider.value == 1)
            {

                asyn.allowSceneActivation = true;

                StartCoroutine("HideSelf");

                if (Singleton<SceneController>.Instance.handleAsync != null)
                {
                    Singleton<SceneController>.Instance.handleAsync();
                    // Cleared after the call so the callback runs only once per load.
                    Singleton<SceneController>.Instance.handleAsync = null;
                }
            }
            // The text never shows 100: past 99 it shows 99 minus the random offset from 0 to 5,
            // e.g. an offset of 3 shows "96%".
            if (showLoading > 99)
            {
                showLoading = 99;
                // 设置加载随机数显示
                loadText.text = (showLoading - randomLoading) + "%";
            }
            else
            {
                // 进度显示 +上百分比符号
                loadText.text = showLoading + "%";
            }
        }
    }

    // 初始化 各关卡是否通关
    private void InitLevel()
    {
        // 0 when the key is absent; a value outside 1 to 12 animates the nearest end slider.
        level = PlayerPrefs.GetInt("Close");
        // 显示所通关进度
        loadSlider = sliders[Mathf.Clamp(level, 1, sliders.Length) - 1];
        // 通关前通关关卡未通关关卡的实时进度
        for (int i = 0; i < sliders.Length; i++)
        {
            // Sliders before the current level show full and the rest show empty, e.g. level 3
            // fills sliders 0 and 1 and animates slider 2 from 0.
            if (i + 1 >= level)
            {
                sliders[i].value = 0;
            }
            else
            {
                sliders[i].value = 1;
            }
        }
    }

}
