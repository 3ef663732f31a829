/*
 * On first entry loads all config and spawns the main canvas, detected by the (Clone) suffix Unity
 * gives instantiated copies; every entry then shows the start screen.
 */
using UnityEngine;

public class GameStart : MonoBehaviour
{
    private GameObject mainCanvas;
    private void Awake()
    {
        mainCanvas = GameObject.Find("MainCanvas(Clone)");
        if (mainCanvas == null)
        {
            Singleton<CfgController>.Instance.LoadAllCfg();
            Instantiate(Resources.Load("UIPrefabs/MainCanvas"));
        }
        UnitySingleton<GameCore.UiManager>.Instance.ShowUI(E_UIID.StartUi);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
