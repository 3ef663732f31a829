/*
 * Screen for discarding an owned upgrade: each enable fills its toggles with the player's current
 * skill ids, the selected toggle's explanation comes from config, and confirming passes that id to
 * PlayerSkill.SetSkill with false, broadcasts PlayerSkillUiListener and closes. InitDataOnAwake
 * relies on InitUiOnAwake having run first, since it fills the toggle array and wires the buttons
 * that method finds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class DropSkillUi : BaseUi
{
    private Button backBtn;
    private Button enterBtn;
    private Text skillExplain;//技能简介
    private Transform skilltra;
    private Toggle[] skillToggles;
    private string id="0";
    private PlayerSkill playerSkill;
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
        // Sized from the SkillList children here but filled in InitDataOnAwake, one toggle per
        // child in child order.
        skillToggles = new Toggle[skilltra.childCount];
    }

    /// <summary>
    /// UI 刚初始化时 初始化参数记录状态等方法
    /// </summary>
    protected override void InitDataOnAwake()
    {
        base.InitDataOnAwake();
        uiid = E_UIID.DropSkillUi;
        uiType.ShowUiMode = E_ShowUIMode.DoNothing;
        uiType.UiRootType = E_UiRootType.Normal;
        uiType.audio = E_Audio.NotPlay;
        uiType.destroyType = E_DestroyType.NoDestroy;
        backBtn.onClick.AddListener(() =>
        {
            ToCloseClick();
        });
        enterBtn.onClick.AddListener(DropSkill);
        for (int i = 0; i < skillToggles.Length; i++)
        {
            skillToggles[i] = skilltra.GetChild(i).GetComponent<Toggle>();
            skillToggles[i].onValueChanged.AddListener(SelectToggle);
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // Looked up on every enable so the list reflects the skills the player holds now.
        playerSkill = GameObject.Find("Player").GetComponent<PlayerSkill>();
        InitAllSkill();
    }
    void InitAllSkill()
    {
        SkillItemSctipt item;

        // Pushing then popping reverses the order: owned [3, 7] with four toggles puts 7 on the
        // first, 3 on the second and hides the last two.
        Stack<string> skilStack = new Stack<string>();
        for (int i = 0; i < playerSkill.skillList.Count; i++)
        {
            skilStack.Push(playerSkill.skillList[i]);
        }
        for (int j = 0; j < skillToggles.Length; j++)
        {
            item = skillToggles[j].GetComponent<SkillItemSctipt>();
            if (skilStack.Count == 0)
            {
                item.gameObject.SetActive(false);
            }
            else
            {
                item.gameObject.SetActive(true);
                item.InitSkill(skilStack.Pop());
            }
        }
    }
    private void DropSkill()
    {
        for (int i = 0; i < skillToggles.Length; i++)
        {
            // The first toggle that is on wins; if none is on, id keeps its earlier value.
            if (skillToggles[i].isOn)
            {
                id = skillToggles[i].GetComponent<SkillItemSctipt>().id;
                break;
            }
        }
        if (id != "0")//防止出现空
        {
            playerSkill.SetSkill(id, false);
            SendMessageCenter.SendMessage(E_MessageType.PlayerSkillUiListener);
        }
        ToCloseClick();
    }
    private void SelectToggle(bool arg0)
    {
        // Every toggle is checked, so if several are on the last one's explanation is shown.
        for (int i = 0; i < skillToggles.Length; i++)
        {
            if (skillToggles[i].isOn)
            {
                string switchId = skillToggles[i].GetComponent<SkillItemSctipt>().id;
                skillExplain.text = Singleton<CfgController>.Instance.ReadPlayerSkill(switchId).Explain;
            }
        }
    }
}
