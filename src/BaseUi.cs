/*
 * The base of every UI screen, the per-screen display settings that UI screens fill in, and a
 * helper that returns a GameObject's Button, adding one with no visual transition if it has none.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BaseUi : MonoBehaviour
{
    // 界面id,子类在InitDataOnAwake里赋值
    public E_UIID uiid;
    // 界面的显示设置,子类在InitDataOnAwake里填写
    public UiType uiType = new UiType();

    // 先找组件,再初始化数据
    protected void Awake()
    {
        InitUiOnAwake();
        InitDataOnAwake();
    }
    /// <summary>
    /// 引用组件等初始化工作
    /// </summary>
    protected virtual void InitUiOnAwake()
    {
    }
    /// <summary>
    /// UI 刚初始化时 初始化参数记录状态等方法
    /// </summary>
    protected virtual void InitDataOnAwake()
    {
    }
    protected virtual void OnEnable()
    {
    }
    protected virtual void OnDisable()
    {
    }
    // 关闭本界面
    protected void ToCloseClick()
    {
        UnitySingleton<GameCore.UiManager>.Instance.HideSingleUI(uiid);
    }
}
public class UiType
{
    public E_Audio audio;
    public E_DestroyType destroyType;
    public E_ShowUIMode ShowUiMode = E_ShowUIMode.HideOther;
    public E_UiRootType UiRootType = E_UiRootType.Normal;
}
public class ClickTools:MonoBehaviour
{
    public static Button Get(GameObject go)
    {
        Button btn = null;
        if (go.GetComponent<Button>() == null)
        {
            btn = go.AddComponent<Button>();
            btn.transition = Selectable.Transition.None;
        }
        else
        {
            btn = go.GetComponent<Button>();
        }
        return btn;
    }
    
}
