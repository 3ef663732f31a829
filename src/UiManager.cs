/*
 * Shows and hides the UI screens. A screen is made on first show from Resources UIPrefabs/<id name>
 * and put under the MainCanvas child named after its root type (Normal or KeepAbove); later shows
 * re-activate it, so its OnEnable runs again. The screen's show mode hides the others, and its
 * destroy type decides whether hiding deactivates or destroys it. MainCanvas is kept across scene
 * loads, so the screens on it are too.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
    public class UiManager : UnitySingleton<UiManager>
    {
        // 已经生成的界面
        private Dictionary<E_UIID, BaseUi> dicAllUi = new Dictionary<E_UIID, BaseUi>();

        private Transform mainCanvas;
        // GameStart生成MainCanvas后第一次用到时才去找,找到后切场景不销毁
        private Transform MainCanvas
        {
            get
            {
                if (mainCanvas == null)
                {
                    mainCanvas = GameObject.Find("MainCanvas(Clone)").transform;
                    DontDestroyOnLoad(mainCanvas.gameObject);
                }
                return mainCanvas;
            }
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="isSaveBeforeUiId">记录上一个界面,游戏里没有返回上一界面的用法,只留着参数</param>
        public void ShowUI(E_UIID uiid, bool isSaveBeforeUiId = false)
        {
            BaseUi baseUi;
            if (dicAllUi.TryGetValue(uiid, out baseUi))
            {
                baseUi.gameObject.SetActive(true);
            }
            else
            {
                // 生成时Awake里才会填好uiType,所以生成后再放到对应的根节点下
                baseUi = Instantiate(Resources.Load<GameObject>("UIPrefabs/" + uiid)).GetComponent<BaseUi>();
                baseUi.transform.SetParent(MainCanvas.Find(baseUi.uiType.UiRootType.ToString()), false);
                dicAllUi.Add(uiid, baseUi);
            }
            switch (baseUi.uiType.ShowUiMode)
            {
                case E_ShowUIMode.HideOther:
                    // 隐藏同一根节点下的其他界面
                    HideOtherUI(uiid, baseUi.uiType.UiRootType);
                    break;
                case E_ShowUIMode.HideAll:
                    // 隐藏其他所有界面,包括KeepAbove的
                    HideOtherUI(uiid, null);
                    break;
            }
        }

        /// <summary>
        /// 隐藏界面,NoDestroy的只是隐藏,其他的直接销毁;没显示的界面什么也不做
        /// </summary>
        public void HideSingleUI(E_UIID uiid)
        {
            BaseUi baseUi;
            if (!dicAllUi.TryGetValue(uiid, out baseUi))
            {
                return;
            }
            if (baseUi.uiType.destroyType == E_DestroyType.NoDestroy)
            {
                baseUi.gameObject.SetActive(false);
            }
            else
            {
                dicAllUi.Remove(uiid);
                Destroy(baseUi.gameObject);
            }
        }

        // rootType为null时隐藏所有根节点下的界面
        private void HideOtherUI(E_UIID uiid, E_UiRootType? rootType)
        {
            foreach (E_UIID id in new List<E_UIID>(dicAllUi.Keys))
            {
                if (id != uiid && (rootType == null || dicAllUi[id].uiType.UiRootType == rootType))
                {
                    HideSingleUI(id);
                }
            }
        }
    }
}
