/*
 * Loads scenes. LoadScene switches at once; LoadSceneAsync keeps the scene name and the callback
 * and shows the loading screen, which loads the scene, runs the callback once and hides itself.
 * LoadCloseScene loads the level scene, which builds the level saved in PlayerPrefs "Close".
 */
using System;
using UnityEngine.SceneManagement;

public class SceneController : Singleton<SceneController>
{
    // 异步加载的场景名,加载界面读取
    public string sceneNameAsync;
    // 异步加载完成时调用一次
    public Action handleAsync;

    public void LoadScene(string sceneName, Action callback = null)
    {
        SceneManager.LoadScene(sceneName);
        if (callback != null)
        {
            callback();
        }
    }

    public void LoadSceneAsync(string sceneName, Action callback = null)
    {
        sceneNameAsync = sceneName;
        handleAsync = callback;
        UnitySingleton<GameCore.UiManager>.Instance.ShowUI(E_UIID.LoadingAnimUi);
    }

    // 关卡场景,进入后按"Close"生成关卡
    public void LoadCloseScene()
    {
        LoadSceneAsync("CloseScene");
    }
}
