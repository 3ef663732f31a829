/*
 * Holds the player's on/off skills and keeps skillList, a list of string skill ids, in step with
 * them. Each boolean property setter stores its flag, adds its id to skillList when turned on and
 * absent, and removes the id when turned off. A few setters also apply a side effect, such as
 * changing max hp, speed, a timer, the melee hitbox scale or a message listener. SetSkill maps an
 * id string to its property and is the route PlayerLoading and the level toggles use. Start
 * enables the skills whose GameManager toggles are on and broadcasts PlayerSkillUiListener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSkill : MonoBehaviour
{
    /// <summary>
    /// Ids of active skills as the strings "1" to "22". The Contains checks in the setters keep
    /// each id in the list at most once, in the order the skills were turned on.
    /// </summary>
    public List<string> skillList=new List<string>();

    /// <summary>
    /// suckPresend is the chance in percent of healing per BloodSuckingListener message, and
    /// suckValue is the hp restored on success.
    /// </summary>
    private int suckPresend = 10;
    private int suckValue=5;

    #region 技能
    
    //技能1属性
    private bool seckill = false;
    /// <summary>
    /// Pattern shared by the plain skill properties: setting true twice adds the id only once.
    /// Setting false calls List.Remove, which leaves the list unchanged when the id is absent.
    /// </summary>
    public bool Seckill
    {
        get { return seckill; }
        set
        {
            seckill = value;
            if (value && !skillList.Contains("1"))
            {
                skillList.Add("1");
            }
            else if (!value)
            {
                skillList.Remove("1");
            }
        }
    }
    //技能2属性
    private bool half_EnduranceCost = false;
    public bool Half_EnduranceCost
    {
        get { return half_EnduranceCost; }
        set
        {
            half_EnduranceCost = value;
            if (value && !skillList.Contains("2"))
            {
                skillList.Add("2");
            }
            else if (!value)
            {
                skillList.Remove("2");
            }
        }
    }
    //技能3属性
    private bool ex_energn = false;
    public bool Ex_energn
    {
        get { return ex_energn; }
        set
        {
            ex_energn = value;
            // Side effects run only when the id is not yet listed, so enabling twice does not
            // lower MaxHp twice. Example: MaxHp 100 and PlayerHp 90 become MaxHp 40, and the clamp
            // then brings PlayerHp down to 40.
            if (value && !skillList.Contains("3"))
            {
                GameObject.Find("EasyTouchControlsCanvas/SkillBtn").SetActive(false);
                skillList.Add("3");
                UnitySingleton<GameManager>.Instance.MaxHp -= 60;
                if (UnitySingleton<GameManager>.Instance.PlayerHp > UnitySingleton<GameManager>.Instance.MaxHp)
                {
                    UnitySingleton<GameManager>.Instance.PlayerHp = UnitySingleton<GameManager>.Instance.MaxHp;
                }
            }
            else if (!value && skillList.Contains("3"))
            {
                // Disabling is guarded by Contains, so the 60 MaxHp is given back only after it
                // was taken; PlayerHp is not raised. GameObject.Find skips inactive objects, so
                // the hidden button is reached through its active canvas with transform.Find.
                GameObject.Find("EasyTouchControlsCanvas").transform.Find("SkillBtn").gameObject.SetActive(true);
                skillList.Remove("3");
                UnitySingleton<GameManager>.Instance.MaxHp += 60;
            }
        }
    }
    //技能4属性
    private bool bloodsucking = false;
    private int randomBloodsuck;
    public bool Bloodsucking
    {
        get { return bloodsucking; }
        set
        {
            // The listener is added only on a false-to-true change, so repeated enables do not
            // register RandomBloodSuck twice. Turning the skill off removes every listener for
            // BloodSuckingListener, not only this one.
            if (bloodsucking != value && value)
            {
                SendMessageCenter.AddMessageListener(E_MessageType.BloodSuckingListener, RandomBloodSuck);
            }
            else if (!value)
            {
                SendMessageCenter.RemoveAllListenerByMessage(E_MessageType.BloodSuckingListener);
            }
            // The flag is stored after the listener check because that check compares against the
            // old value.
            bloodsucking = value;
            if (value && !skillList.Contains("4"))
            {
                skillList.Add("4");
            }
            else if (!value)
            {
                skillList.Remove("4");
            }
        }
    }
    private void RandomBloodSuck()
    {
        // Random.Range with int arguments excludes the upper bound, giving 1 to 100. The roll
        // therefore passes for 10 of the 100 values, a 10% chance to heal 5 hp per message.
        randomBloodsuck = Random.Range(1, 101);
        if (randomBloodsuck <= suckPresend)
        {
            UnitySingleton<GameManager>.Instance.PlayerHp += suckValue;
        }
    }
    //技能5属性
    private bool berserker = false;
    public bool Berserker
    {
        get { return berserker; }
        set
        {
            berserker = value;
            if (value && !skillList.Contains("5"))
            {
                skillList.Add("5");
            }
            else if (!value)
            {
                skillList.Remove("5");
            }
        }
    }
    //技能22(散弹枪额外子弹)属性
    private bool shotgunBulletAdd = false;
    public bool ShotgunBulletAdd
    {
        get { return shotgunBulletAdd; }
        set
        {
            shotgunBulletAdd = value;
            if (value && !skillList.Contains("22"))
            {
                skillList.Add("22");
            }
            else if (!value)
            {
                skillList.Remove("22");
            }
        }
    }
    //技能6属性
    private bool reboundBullet = false;
    public bool ReboundBullet
    {
        get { return reboundBullet; }
        set
        {
            reboundBullet = value;
            if (value && !skillList.Contains("6"))
            {
                skillList.Add("6");
            }
            else if (!value)
            {
                skillList.Remove("6");
            }
        }
    }
    //技能7属性
    private bool meleeRange = false;
    /// <summary>
    /// The SwordAttack child, found in Awake. MeleeRange dereferences it, so that property must not
    /// be set before Awake has run.
    /// </summary>
    private Transform melee;
    public bool MeleeRange
    {
        get { return meleeRange; }
        set
        {
            meleeRange = value;
            // Enabling scales the hitbox to (2, 1, 2), doubling it on x and z, and disabling
            // restores (1, 1, 1). The enlarged scale is applied only when the id is not yet
            // listed.
            if (meleeRange && !skillList.Contains("7"))
            {
                melee.localScale = new Vector3(2, 1, 2);
                skillList.Add("7");
            }
            else if (!meleeRange)
            {
                melee.localScale = new Vector3(1, 1, 1);
                skillList.Remove("7");
            }
        }
    }
    //技能8属性
    private bool maxHpAddAttack = false;
    public bool MaxHpAddAttack
    {
        get { return maxHpAddAttack; }
        set
        {
            maxHpAddAttack = value;
            if (value && !skillList.Contains("8"))
            {
                skillList.Add("8");
            }
            else if (!value)
            {
                skillList.Remove("8");
            }
        }
    }
    //技能12属性
    private bool slowAndAddAttack = false;
    public bool SlowAndAddAttack
    {
        get { return slowAndAddAttack; }
        set
        {
            // Speed changes only on a real transition, so setting the same value again neither
            // stacks nor undoes the 1-point slowdown.
            if (slowAndAddAttack != value && value)
            {
                gameObject.GetComponent<PlayerController>().speed--;
            }else if(slowAndAddAttack!=value && !value)
            {
                gameObject.GetComponent<PlayerController>().speed++;
            }
            slowAndAddAttack = value;
            if (value && !skillList.Contains("12"))
            {
                skillList.Add("12");
            }
            else if (!value)
            {
                skillList.Remove("12");
            }
        }
    }
    //技能13属性
    private bool subDisperse = false;
    public bool SubDisperse
    {
        get { return subDisperse; }
        set
        {
            subDisperse = value;
            if (value && !skillList.Contains("13"))
            {
                skillList.Add("13");
            }
            else if (!value)
            {
                skillList.Remove("13");
            }
        }
    }
    //技能14属性
    private bool addCrit = false;
    public bool AddCrit
    {
        get { return addCrit; }
        set
        {
            addCrit = value;
            if (value && !skillList.Contains("14"))
            {
                skillList.Add("14");
            }
            else if (!value)
            {
                skillList.Remove("14");
            }
        }
    }
    //技能15属性
    private bool closeCombat_Rool = false;
    public bool CloseCombat_Rool
    {
        get { return closeCombat_Rool; }
        set
        {
            closeCombat_Rool = value;
            if (value && !skillList.Contains("15"))
            {
                skillList.Add("15");
            }
            else if (!value)
            {
                skillList.Remove("15");
            }
        }
    }
    //技能16属性
    private bool skill2ShortTime = false;
    public bool Skill2ShortTime
    {
        get { return skill2ShortTime; }
        set
        {
            // Compares against the old flag: turning the skill on cuts Skill2MaxTime by 3 and
            // turning it off adds the 3 back. Nothing changes when the value is the same.
            if (skill2ShortTime && value != skill2ShortTime)
            {
                gameObject.GetComponent<PlayerController>().Skill2MaxTime += 3;
            }else if(!skill2ShortTime && value != skill2ShortTime)
            {
                gameObject.GetComponent<PlayerController>().Skill2MaxTime -= 3;
            }
            skill2ShortTime = value;
            if (value && !skillList.Contains("16"))
            {
                skillList.Add("16");
            }
            else if (!value)
            {
                skillList.Remove("16");
            }
        }
    }
    //技能17属性
    private bool immuneFrozen = false;
    public bool ImmuneFrozen
    {
        get { return immuneFrozen; }
        set
        {
            immuneFrozen = value;
            if (value && !skillList.Contains("17"))
            {
                skillList.Add("17");
            }
            else if (!value)
            {
                skillList.Remove("17");
            }
        }
    }
    //技能18属性
    private bool immuneFire = false;
    public bool ImmuneFire
    {
        get { return immuneFire; }
        set
        {
            immuneFire = value;
            if (value && !skillList.Contains("18"))
            {
                skillList.Add("18");
            }
            else if (!value)
            {
                skillList.Remove("18");
            }
        }
    }
    //技能19属性
    private bool immunePoison = false;
    public bool ImmunePoison
    {
        get { return immunePoison; }
        set
        {
            immunePoison = value;
            if (value && !skillList.Contains("19"))
            {
                skillList.Add("19");
            }
            else if (!value)
            {
                skillList.Remove("19");
            }
        }
    }
    //技能20属性
    private bool immuneLandmine = false;
    public bool ImmuneLandmine
    {
        get { return immuneLandmine; }
        set
        {
            immuneLandmine = value;
            if (value && !skillList.Contains("20"))
            {
                skillList.Add("20");
            }
            else if (!value)
            {
                skillList.Remove("20");
            }
        }
    }
    //技能21属性
    private bool immuneTrap = false;
    public bool ImmuneTrap
    {
        get { return immuneTrap; }
        set
        {
            immuneTrap = value;
            if (value && !skillList.Contains("21"))
            {
                skillList.Add("21");
            }
            else if (!value)
            {
                skillList.Remove("21");
            }
        }
    }

    //武器属性
    //毒气攻击
    private bool poisonAttack = false;
    /// <summary>
    /// The weapon effect skills use ids 9 for poison, 11 for fire and 10 for frozen, which is not
    /// their declaration order. SetSkill uses the same mapping.
    /// </summary>
    public bool PoisonAttack
    {
        get { return poisonAttack; }
        set
        {
            poisonAttack = value;
            if (value && !skillList.Contains("9"))
            {
                skillList.Add("9");
            }
            else if (!value)
            {
                skillList.Remove("9");
            }
        }
    }
    //火焰攻击
    private bool fireAttack = false;
    public bool FireAttack
    {
        get { return fireAttack; }
        set
        {
            fireAttack = value;
            if (value && !skillList.Contains("11"))
            {
                skillList.Add("11");
            }
            else if (!value)
            {
                skillList.Remove("11");
            }
        }
    }
    //寒冰攻击
    private bool frozenAttack = false;
    public bool FrozenAttack
    {
        get { return frozenAttack; }
        set
        {
            frozenAttack = value;
            if (value && !skillList.Contains("10"))
            {
                skillList.Add("10");
            }
            else if (!value)
            {
                skillList.Remove("10");
            }
        }
    }
    #endregion

    void Awake()
    {
        // Looked up in Awake so melee is ready before Start applies skills through SetSkill.
        melee = transform.Find("SwordAttack");
    }
    void Start()
    {
        // The UI message is sent here and again at the end of LevelUiTextTogs, so the UI is
        // refreshed once more after the toggle skills are added.
        SendMessageCenter.SendMessage(E_MessageType.PlayerSkillUiListener);
        LevelUiTextTogs();
    }

    private void LevelUiTextTogs()
    {
        // SkillTogs can be null, in which case no skill is enabled here and only the message is
        // sent.
        if (UnitySingleton<GameManager>.Instance.SkillTogs != null)
        {
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.SkillTogs.Length; i++)
            {
                if (UnitySingleton<GameManager>.Instance.SkillTogs[i].isOn)
                {
                    // Toggle index i maps to id i + 1, so SkillTogs[0] enables "1" and
                    // SkillTogs[21] would enable "22". Toggles that are off are skipped, not
                    // turned off.
                    SetSkill((i+1).ToString());
                }
            }
        }
        SendMessageCenter.SendMessage(E_MessageType.PlayerSkillUiListener);
    }
    /// <summary>
    /// 启动技能
    /// </summary>
    /// <param name="id"></param>
    public void SetSkill(string id,bool isOn=true)
    {
        switch (id)
        {
            case "1":
                Seckill = isOn;
                break;
            case "2":
                Half_EnduranceCost = isOn;
                break;
            case "3":
                Ex_energn = isOn;
                break;
            case "4":
                Bloodsucking = isOn;
                break;
            case "5":
                Berserker = isOn;
                break;
            case "6":
                ReboundBullet = isOn;
                break;
            case "7":
                MeleeRange = isOn;
                break;
            case "8":
                MaxHpAddAttack = isOn;
                break;
            case "9":
                PoisonAttack = isOn;
                break;
            case "10":
                FrozenAttack = isOn;
                break;
            case "11":
                FireAttack = isOn;
                break;
            case "12":
                SlowAndAddAttack = isOn;
                break;
            case "13":
                SubDisperse = isOn;
                break;
            case "14":
                AddCrit = isOn;
                break;
            case "15":
                CloseCombat_Rool = isOn;
                break;
            case "16":
                Skill2ShortTime = isOn;
                break;
            case "17":
                ImmuneFrozen = isOn;
                break;
            case "18":
                ImmuneFire = isOn;
                break;
            case "19":
                ImmunePoison = isOn;
                break;
            case "20":
                ImmuneLandmine = isOn;
                break;
            case "21":
                ImmuneTrap = isOn;
                break;
            case "22":
                ShotgunBulletAdd = isOn;
                break;
            default:
                break;
        }
    }
}
