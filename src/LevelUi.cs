/*
 * Sets up the level-select screen on awake. It gathers the level buttons and the skill toggles and
 * passes the toggle array to GameManager. It then wires each level button from index 1 upward to
 * show PlayerUi and start an async load of the matching scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
public class LevelUi : BaseUi
{

    private Transform levelTra;
    private Button[] levels;
    private Transform togTra;
    private Toggle[] togs;
    protected override void InitUiOnAwake()
    {
        base.InitUiOnAwake();
        levelTra = transform.Find("LevelSelect");
        levels = new Button[levelTra.childCount];
        for (int i = 0; i < levelTra.childCount; i++)
        {
            levels[i] = levelTra.GetChild(i).GetComponent<Button>();
        }

        togTra = transform.Find("PlayerSkill");
        // The size is fixed at 22: more children throw an index error, and fewer leave null
        // entries at the end of the array that GameManager receives.
        togs = new Toggle[22];
        for (int i = 0; i < togTra.childCount; i++)
        {
            togs[i] = togTra.GetChild(i).GetComponent<Toggle>();
        }
        UnitySingleton<GameManager>.Instance.SkillTogs = togs;
    }

    protected override void InitDataOnAwake()
    {
        base.InitDataOnAwake();
        uiid = E_UIID.LevelUi;
        uiType.ShowUiMode = E_ShowUIMode.HideOther;
        uiType.UiRootType = E_UiRootType.Normal;
        uiType.audio = E_Audio.NotPlay;
        uiType.destroyType = E_DestroyType.NoDestroy;

        // This uses levelTra, so InitUiOnAwake must run first. Child 0 gets no listener, and child
        // i loads "Level_" plus i, e.g. child 3 loads "Level_3".
        for (int i = 1; i < levelTra.childCount; i++)
        {
            // Declared inside the loop so each click handler captures its own scene name.
            string sceneName = "Level_" + i;
            levels[i].onClick.AddListener(delegate ()
            {
                UnitySingleton<GameCore.UiManager>.Instance.ShowUI(E_UIID.PlayerUi, false);
                Singleton<SceneController>.Instance.LoadSceneAsync(sceneName, null);
            });
        }
    }
}
