/*
 * Failure screen kept above other UI and destroyed as soon as it is hidden; its back button closes
 * it, shows the start screen and loads StartScene asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
public class FailedUi : BaseUi
{
    private Button backBtn;
    /// <summary>
    /// 引用组件等初始化工作
    /// </summary>
    protected override void InitUiOnAwake()
    {
        base.InitUiOnAwake();
        backBtn = GameTool.GetTheChildComponent<Button>(gameObject, "BackBtn");
    }

    /// <summary>
    /// UI 刚初始化时 初始化参数记录状态等方法
    /// </summary>
    protected override void InitDataOnAwake()
    {
        base.InitDataOnAwake();
        uiid = E_UIID.FailedUi;
        uiType.ShowUiMode = E_ShowUIMode.DoNothing;
        uiType.UiRootType = E_UiRootType.KeepAbove;
        uiType.audio = E_Audio.NotPlay;
        uiType.destroyType = E_DestroyType.ImmidiatelyDestroy;
        backBtn.onClick.AddListener(() =>
        {
            UnitySingleton<GameCore.UiManager>.Instance.HideSingleUI(E_UIID.FailedUi);//关闭游戏结束界面
            UnitySingleton<GameCore.UiManager>.Instance.ShowUI(E_UIID.StartUi);//展示游戏开始界面
            // The start screen is shown before the scene load begins, so it is already up while
            // StartScene loads.
            Singleton<SceneController>.Instance.LoadSceneAsync("StartScene");//回到开始场景
        });
    }
}
