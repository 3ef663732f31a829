/*
 * Upgrade picker that pauses the game while open: each enable offers random skill ids the player
 * lacks, one per toggle, and confirming passes the selected id to PlayerSkill.SetSkill with true
 * and broadcasts PlayerSkillUiListener. A rewarded video raises the picks for one opening from one
 * to two; owned skills cap at eight.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class GetSkillUi : BaseUi
{
    private Button backBtn;
    private Button enterBtn;
    private Text skillExplain;//技能简介
    private Transform skilltra;
    private Toggle[] skillToggles;
    private string id="0";
    private PlayerSkill playerSkill;
    private Text getCountText;
    private int getcount = 1;
    private Button adsBtn;
    /// <summary>
    /// Filled once in InitDataOnAwake with three draws from 1 to the config skill count inclusive;
    /// duplicates are possible, so one to three ids end up excluded.
    /// </summary>
    List<int> notRandomList = new  List<int>();//不会随机的集合
    /// <summary>
    /// 引用组件等初始化工作
    /// </summary>
    protected override void InitUiOnAwake()
    {
        base.InitUiOnAwake();
        backBtn = GameTool.GetTheChildComponent<Button>(gameObject, "BackBtn");
        enterBtn = GameTool.GetTheChildComponent<Button>(gameObject, "EnterBtn");
        skillExplain = GameTool.GetTheChildComponent<Text>(gameObject, "SkillExplain");
        skilltra = GameTool.FindTheChild(gameObject, "SkillList");
        skillToggles = new Toggle[skilltra.childCount];
        getCountText = GameTool.GetTheChildComponent<Text>(gameObject, "GetCountText");
        adsBtn = GameTool.GetTheChildComponent<Button>(gameObject, "WatchAdsBtn");

    }

    /// <summary>
    /// UI 刚初始化时 初始化参数记录状态等方法
    /// </summary>
    protected override void InitDataOnAwake()
    {
        base.InitDataOnAwake();
        uiid = E_UIID.GetSkillUi;
        uiType.ShowUiMode = E_ShowUIMode.DoNothing;
        uiType.UiRootType = E_UiRootType.KeepAbove;
        uiType.audio = E_Audio.NotPlay;
        uiType.destroyType = E_DestroyType.NoDestroy;
        for (int i = 0; i < skillToggles.Length; i++)
        {
            skillToggles[i] = skilltra.GetChild(i).GetComponent<Toggle>();
            skillToggles[i].onValueChanged.AddListener(SelectToggle);
        }
        backBtn.onClick.AddListener(ToCloseClick);
        enterBtn.onClick.AddListener(EnterGetSkill);
        adsBtn.onClick.AddListener(WatchAds);
        int notRandomSkill = 0;
        for (int i = 0; i < 3; i++)
        {
            notRandomSkill = Random.Range(1, Singleton<CfgController>.Instance.dicPlayerSkill.Count + 1);
            notRandomList.Add(notRandomSkill);
        }

    }
    protected override void OnEnable()
    {
        base.OnEnable();
        playerSkill = GameObject.Find("Player").GetComponent<PlayerSkill>();
        // Offers are rolled before SelectToggle so the explanation describes the new ids; getcount
        // goes back to 1 and the ad button reappears on every opening.
        RandomSkillItem();
        SelectToggle(true);
        Time.timeScale = 0;
        getcount = 1;
        adsBtn.gameObject.SetActive(true);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        Time.timeScale = 1;
    }
    private void SelectToggle(bool arg0)
    {
        // At eight owned skills no explanation is read and id is forced to "0", the no-selection
        // marker.
        if(playerSkill.skillList.Count>=8)
        {
            skillExplain.text = "强化数量已达到上限!";
            id = "0";
            return;
        }
        for (int i = 0; i < skillToggles.Length; i++)
        {
            if (skillToggles[i].isOn)
            {
                string switchId = skillToggles[i].GetComponent<SkillItemSctipt>().id;
                skillExplain.text = Singleton<CfgController>.Instance.ReadPlayerSkill(switchId).Explain;
            }
        }
    }
    private void RandomSkillItem()
    {
        Stack<string> skilStack = new Stack<string>();//存放随机技能的个数
        for (int j = 0; j < skillToggles.Length; j++)
        {
            // Draws 1 to the config skill count inclusive. A draw is retried (j-- repeats the slot)
            // if it is already offered, owned (compared as a string) or excluded (compared as an
            // int); the loop ends only once every toggle has an eligible id.
            int random = Random.Range(1, Singleton<CfgController>.Instance.dicPlayerSkill.Count + 1);
            if (!skilStack.Contains(random.ToString()) && !playerSkill.skillList.Contains(random.ToString())&&!notRandomList.Contains(random))
            {
                skilStack.Push(random.ToString());
            }
            else
            {
                j--;
            }
        }
        for (int i = 0; i < skillToggles.Length; i++)
        {
            skillToggles[i].GetComponent<SkillItemSctipt>().InitSkill(skilStack.Pop());
        }
    }
    private void EnterGetSkill()
    {
        UnitySingleton<AudioManager>.Instance.PlayEffectMusic("ClickSound10");
        if (playerSkill.skillList.Count >= 8)
        {
            ToCloseClick();
            return;
        }
        for (int i = 0; i < skillToggles.Length; i++)
        {
            if (skillToggles[i].isOn)
            {
                id = skillToggles[i].GetComponent<SkillItemSctipt>().id;
                break;
            }
        }
        if (id != "0")//防止出现空
        {
            playerSkill.SetSkill(id,true);
            SendMessageCenter.SendMessage(E_MessageType.PlayerSkillUiListener);
        }
        // With getcount 2 after a rewarded video, the first confirm drops it to 1 and rerolls the
        // offers; the second confirm closes the screen.
        if (getcount > 1)
        {
            getcount--;
            RandomSkillItem();
            SelectToggle(true);
            getCountText.text = "剩余强化次数:" + getcount;
        }
        else
            ToCloseClick();
    }
    private void WatchAds()
    {
        UnitySingleton<AudioManager>.Instance.PlayEffectMusic("ClickSound10");
        UnitySingleton<AdsController>.Instance.AdsType = E_AdsType.Intensify;
        // The screen is stored on AdsController before the video is shown or skipped, so the
        // reference is set when OnVideoComplete runs.
        UnitySingleton<AdsController>.Instance.getSkillUi = this;
        if (!UnitySingleton<AdsController>.Instance.AdsIsOn)
            UnitySingleton<AdsController>.Instance.OnVideoComplete();
        else
            UnitySingleton<AdsController>.Instance.ShowAds();
    }
    /// <summary>
    /// Grants the extra pick: two confirms remain and the ad button hides until OnEnable shows it
    /// again.
    /// </summary>
    public void WatchAdsSuccess()
    {
        getcount = 2;
        getCountText.text = "剩余强化次数:" + getcount;
        adsBtn.gameObject.SetActive(false);
    }
}
