/*
 * Drives one upgrade row of the talent panel, showing a stat's current bonus and a button that
 * spends one spare point on it. Awake finds the child widgets and OnEnable finds the Player
 * object, so the row must be enabled before InitGift, which reads that player. InitGift fills the
 * texts and subscribes CheckoutAddValue to the GiftAddBtnListener message. A click raises this
 * stat's counter and spends a point, then broadcasts that message so every subscribed row
 * refreshes its texts and hides its button. OnDisable drops the subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class GiftEneityScript : MonoBehaviour
{
    /// <summary>
    /// These four are looked up by fixed child names in Awake, so renaming a child breaks the
    /// lookup at startup.
    /// </summary>
    private Text itemName;
    private Text nowValue;
    private Text addValue;
    private Button addBtn;
    /// <summary>
    /// Chooses both the label and the PlayerGift counter the row works on; InitGift sets it.
    /// </summary>
    public E_PlayerGift giftType;

    /// <summary>
    /// Found by name each time the row is enabled, not cached across scenes.
    /// </summary>
    private GameObject player;

    private void Awake()
    {
        itemName = transform.Find("ItemName").GetComponent<Text>();
        nowValue = transform.Find("NowValue").GetComponent<Text>();
        addValue = transform.Find("AddValue").GetComponent<Text>();
        addBtn = transform.Find("AddBtn").GetComponent<Button>();
    }

    private void Start()
    {
        // Added once in Start rather than in OnEnable, so disabling and re-enabling the row does
        // not stack click handlers.
        addBtn.onClick.AddListener(AddValue);
    }


    private void OnEnable()
    {
        player = GameObject.Find("Player");
    }

    /// <summary>
    /// Hp, Mp and Energy show a total of the bonus plus the GameManager maximum, e.g. AddHp 10 with
    /// MaxHp 100 shows "110"; the other stats show the bonus alone with a leading "+". The third
    /// text is the fixed step label for that stat.
    /// </summary>
    public void InitGift(E_PlayerGift type)
    {
        giftType = type;
        PlayerGift giftScript = player.GetComponent<PlayerGift>();
        switch (giftType)
        {
            case E_PlayerGift.Attack:
                SetTextValue("攻击", "+" + giftScript.AddAttack, "+20");
                break;
            case E_PlayerGift.Energy:
                SetTextValue("能量", (giftScript.AddEnergy + UnitySingleton<GameManager>.Instance.MaxEnergy) + "", "+20");
                break;
            case E_PlayerGift.Hp:
                SetTextValue("生命", (giftScript.AddHp + UnitySingleton<GameManager>.Instance.MaxHp) + "", "+10");
                break;
            case E_PlayerGift.Mp:
                SetTextValue("耐力", (giftScript.AddMp + UnitySingleton<GameManager>.Instance.MaxMp) + "", "+10");
                break;
            case E_PlayerGift.RollDis:
                SetTextValue("翻滚时间", "+" + giftScript.AddRollDis, "+5%");
                break;
            case E_PlayerGift.RollSize:
                SetTextValue("翻滚体积", "+" + giftScript.AddRollSize, "+5%");
                break;
            case E_PlayerGift.ShootDis:
                SetTextValue("攻击速度", "+" + giftScript.AddShootDis, "+5%");
                break;
            case E_PlayerGift.Speed:
                SetTextValue("移动速度", "+" + giftScript.AddSpeed, "+5%");
                break;
            default:
                Debug.LogError("天赋加点未进行初始化!");
                break;
        }
        // Runs the refresh once now, so the button's visibility is correct before any broadcast
        // arrives.
        CheckoutAddValue();
        // OnDisable removes this subscription.
        SendMessageCenter.AddMessageListener(E_MessageType.GiftAddBtnListener, CheckoutAddValue);
    }
    private void SetTextValue(string name, string nowVal, string addVal)
    {
        itemName.text = name;
        nowValue.text = nowVal;
        addValue.text = addVal;
    }
    private void AddValue()
    {
        UnitySingleton<AudioManager>.Instance.PlayEffectMusic("ClickSound10");
        PlayerGift giftScript = player.GetComponent<PlayerGift>();
        switch (giftType)
        {
            case E_PlayerGift.Hp:
                // Each stat's counter stops rising at 5; a click at the cap leaves the counter
                // unchanged.
                if (giftScript.AddHpCount < 5)
                {
                    giftScript.AddHpCount++;
                }
                break;
            case E_PlayerGift.Mp:
                if (giftScript.AddMpCount < 5)
                {
                    giftScript.AddMpCount++;
                }
                break;
            case E_PlayerGift.Energy:
                if (giftScript.AddEnergyCount < 5)
                {
                    giftScript.AddEnergyCount++;
                }
                break;
            case E_PlayerGift.Attack:
                if (giftScript.AddAttackCount < 5)
                {
                    giftScript.AddAttackCount++;
                }
                break;
            case E_PlayerGift.Speed:
                if (giftScript.AddSpeedCount < 5)
                {
                    giftScript.AddSpeedCount++;
                }
                break;
            case E_PlayerGift.ShootDis:
                if (giftScript.AddShootDisCount < 5)
                {
                    giftScript.AddShootDisCount++;
                }
                break;
            case E_PlayerGift.RollDis:
                if (giftScript.AddRollDisCount < 5)
                {
                    giftScript.AddRollDisCount++;
                }
                break;
            case E_PlayerGift.RollSize:
                if (giftScript.AddRollSizeCount < 5)
                {
                    giftScript.AddRollSizeCount++;
                }
                break;
            default:
                Debug.LogError("加点实例未进行初始化!");
                return;
        }
        // Reached only for a known type, because the default branch returns before this line.
        giftScript.AddValue -= 1;

        // Every row listening for this message reruns CheckoutAddValue, so all buttons hide
        // together once the spare points reach zero.
        SendMessageCenter.SendMessage(E_MessageType.GiftAddBtnListener);
        // UI状态更新
        SendMessageCenter.SendMessage(E_MessageType.PlayerStateListener);
    }
    /// <summary>
    /// Finds the PlayerUi clone by name on every call and writes the remaining point count into it.
    /// With no points left it hides this button and calls CloseTopRText_Fun; otherwise
    /// CheckoutAddCount hides the button only if this stat is at its cap. Nothing in this class
    /// reactivates the button.
    /// </summary>
    private void CheckoutAddValue()
    {
        PlayerUi ui = GameObject.Find("PlayerUi(Clone)").GetComponent<PlayerUi>();
        PlayerGift giftScript = player.GetComponent<PlayerGift>();

        ui.AddValue.text = "可使用技能点:" + giftScript.AddValue;
        if (giftScript.AddValue <= 0)
        {
            addBtn.gameObject.SetActive(false);
            Singleton<GlobalDatas>.Instance.CloseTopRText_Fun();
        }
        else
        {
            CheckoutAddCount();
        }
        // Labels are rewritten after every broadcast, so the row shows whatever values PlayerGift
        // reports after the spend.
        switch (giftType)
        {
            case E_PlayerGift.Attack:
                SetTextValue("攻击", "+" + giftScript.AddAttack, "+20");
                break;
            case E_PlayerGift.Energy:
                SetTextValue("能量", (giftScript.AddEnergy + UnitySingleton<GameManager>.Instance.MaxEnergy) + "", "+20");
                break;
            case E_PlayerGift.Hp:
                SetTextValue("生命", (giftScript.AddHp + UnitySingleton<GameManager>.Instance.MaxHp) + "", "+10");
                break;
            case E_PlayerGift.Mp:
                SetTextValue("耐力", (giftScript.AddMp + UnitySingleton<GameManager>.Instance.MaxMp) + "", "+10");
                break;
            case E_PlayerGift.RollDis:
                SetTextValue("翻滚时间", "+" + giftScript.AddRollDis, "+5%");
                break;
            case E_PlayerGift.RollSize:
                SetTextValue("翻滚体积", "+" + giftScript.AddRollSize, "+5%");
                break;
            case E_PlayerGift.ShootDis:
                SetTextValue("攻击速度", "+" + giftScript.AddShootDis, "+5%");
                break;
            case E_PlayerGift.Speed:
                SetTextValue("移动速度", "+" + giftScript.AddSpeed, "+5%");
                break;
            default:
                Debug.LogError("天赋加点未进行初始化!");
                break;
        }
    }

    /// <summary>
    /// Pairs with the subscription made in InitGift, so a disabled row stops reacting to
    /// broadcasts.
    /// </summary>
    private void OnDisable()
    {
        SendMessageCenter.RemoveMessageListener(E_MessageType.GiftAddBtnListener, CheckoutAddValue);
    }
    /// <summary>
    /// Only ever hides the button, and only when this stat's counter is 5 or more.
    /// </summary>
    private void CheckoutAddCount()
    {
        PlayerGift giftScript = player.GetComponent<PlayerGift>();
        switch (giftType)
        {
            case E_PlayerGift.Hp:
                if (giftScript.AddHpCount >= 5)
                {
                    addBtn.gameObject.SetActive(false);
                }
                break;
            case E_PlayerGift.Mp:
                if (giftScript.AddMpCount >= 5)
                {
                    addBtn.gameObject.SetActive(false);
                }
                break;
            case E_PlayerGift.Energy:
                if (giftScript.AddEnergyCount >= 5)
                {
                    addBtn.gameObject.SetActive(false);
                }
                break;
            case E_PlayerGift.Attack:
                if (giftScript.AddAttackCount >= 5)
                {
                    addBtn.gameObject.SetActive(false);
                }
                break;
            case E_PlayerGift.Speed:
                if (giftScript.AddSpeedCount >= 5)
                {
                    addBtn.gameObject.SetActive(false);
                }
                break;
            case E_PlayerGift.ShootDis:
                if (giftScript.AddShootDisCount >= 5)
                {
                    addBtn.gameObject.SetActive(false);
                }
                break;
            case E_PlayerGift.RollDis:
                if (giftScript.AddRollDisCount >= 5)
                {
                    addBtn.gameObject.SetActive(false);
                }
                break;
            case E_PlayerGift.RollSize:
                if (giftScript.AddRollSizeCount >= 5)
                {
                    addBtn.gameObject.SetActive(false);
                }
                break;
            default:
                Debug.LogError("加点实例未进行初始化!");
                break;
        }
    }
}
