/*
 * Card in a skill list. InitSkill stores a skill id, reads its icon name and display name from
 * CfgController, and loads the icon sprite from GamePrefabs/SkillIcons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillItemSctipt : MonoBehaviour
{
    public string id = "0";    //技能id
    private Image icon;
    private Text nameText;

    private void Awake()
    {
        // Children named Icon and Name must exist, each with the matching component, or these
        // lookups fail.
        icon = transform.Find("Icon").GetComponent<Image>();
        nameText = transform.Find("Name").GetComponent<Text>();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void InitSkill(string id)
    {
        // 界面在自己的OnEnable里填卡片,可能早于卡片的Awake
        if (icon == null)
        {
            Awake();
        }
        this.id = id;
        string iconName=Singleton<CfgController>.Instance.ReadPlayerSkill(id).IconName;
        string name = Singleton<CfgController>.Instance.ReadPlayerSkill(id).Name;
        icon.sprite = Resources.Load<Sprite>("GamePrefabs/SkillIcons/"+iconName);
        nameText.text = name;
    }
}
