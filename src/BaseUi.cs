/*
 * Holds the per-screen display settings that UI screens fill in, and a helper that returns a
 * GameObject's Button, adding one with no visual transition if it has none.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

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
