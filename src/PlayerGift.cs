/*
 * Keeps the player's eight stat bonuses as level counts and derives each bonus value from its
 * count. Each Count setter stores the level and writes the matching bonus through its property, so
 * the counts are the inputs and the bonus properties are the results. The shoot-interval bonus
 * also pushes a multiplier into PlayerController. Start reads the counts from PlayerPrefs, fills
 * the pause panel with eight gift entries from the prefab loaded in Awake, hides that panel, and
 * then broadcasts PlayerStateListener.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerGift : MonoBehaviour
{
    /// <summary>
    /// Each bonus field pairs with a Count field. The Count setters below overwrite the bonus, so a
    /// bonus set directly is replaced the next time its count is set.
    /// </summary>
    private int addHp;//血量加成
    private int addHpCount;
    private int addMp;//能量加成
    private int addMpCount;
    private int addEnergy;//耐力加成
    private int addEnergyCount;
    private int addAttack;//攻击力加成
    private int addAttackCount;
    private int addSpeed;//速度加成
    private int addSpeedCount;
    private int addShootDis;//上弹间隔加成
    private int addShootDisCount;
    private int addRollDis;//翻滚距离加成
    private int addRollDisCount;
    private int addRollSize;//翻滚范围加成
    private int addRollSizeCount;

    private Transform giftContent;//礼物内容
    private GameObject giftEneity;
    /// <summary>
    /// A plain stored total that nothing in this class computes or reads.
    /// </summary>
    private int addValue;//总加成

    public int AddHp
    {
        get { return addHp; }
        set
        {
            addHp = value;
        }
    }
    public int AddMp
    {
        get { return addMp; }
        set { addMp = value; }
    }
    public int AddEnergy
    {
        get { return addEnergy; }
        set { addEnergy = value; }
    }
    public int AddAttack
    {
        get { return addAttack; }
        set { addAttack = value; }
    }
    public int AddSpeed
    {
        get { return addSpeed; }
        set { addSpeed = value; }
    }
    public int AddShootDis
    {
        get { return addShootDis; }
        set
        {
            addShootDis = value;
            // The controller's interval becomes a fraction of its base: a bonus of 15 (count 3)
            // gives (100 - 15) / 100 = 0.85. A bonus of 0 or less leaves ShootDis untouched.
            if (AddShootDis > 0)
            {
                gameObject.GetComponent<PlayerController>().ShootDis = (100 - AddShootDis) / 100f;
            }
        }
    }
    public int AddRollDis
    {
        get { return addRollDis; }
        set { addRollDis = value; }
    }
    public int AddRollSize
    {
        get { return addRollSize; }
        set { addRollSize = value; }
    }
    public int AddValue
    {
        get { return addValue; }
        set { addValue = value; }
    }

    /// <summary>
    /// Each Count setter stores the level and sets the bonus to level times a fixed step: 10 for Hp
    /// and Mp, 20 for Energy and Attack, and 5 for the other four. For example, AddHpCount = 3
    /// gives AddHp = 30.
    /// </summary>
    public int AddHpCount
    {
        get { return addHpCount; }
        set
        {
            addHpCount = value;
            AddHp = value * 10;
        }
    }
    public int AddMpCount
    {
        get { return addMpCount; }
        set
        {
            addMpCount = value;
            AddMp = value * 10;
        }
    }
    public int AddEnergyCount
    {
        get { return addEnergyCount; }
        set
        {
            addEnergyCount = value;
            AddEnergy = value * 20;
        }
    }

    public int AddAttackCount
    {
        get { return addAttackCount; }
        set
        {
            addAttackCount = value;
            AddAttack = value * 20;
        }
    }

    public int AddSpeedCount
    {
        get { return addSpeedCount; }
        set
        {
            addSpeedCount = value;
            AddSpeed = value * 5;
        }
    }

    public int AddShootDisCount
    {
        get { return addShootDisCount; }
        set
        {
            addShootDisCount = value;
            AddShootDis = value * 5;
        }
    }

    public int AddRollDisCount
    {
        get { return addRollDisCount; }
        set
        {
            addRollDisCount = value;
            AddRollDis = value * 5;
        }
    }

    public int AddRollSizeCount
    {
        get { return addRollSizeCount; }
        set
        {
            addRollSizeCount = value;
            AddRollSize = value * 5;
        }
    }

    private void Awake()
    {
        giftEneity= Resources.Load("UIPrefabs/GiftEneity")as GameObject;
    }

    // Start is called before the first frame update
    void Start()
    {
        InitPlayerPrefabs();
        // The panel exists only once the player UI prefab is instantiated under its default clone
        // name. Without it the gift entries are skipped, but the state message is still sent.
        if(GameObject.Find("PlayerUi(Clone)/StopPanel/Bg/Main")!=null)
        {
            giftContent = GameObject.Find("PlayerUi(Clone)/StopPanel/Bg/Main").transform;
            InitGiftEneity();
            // Main's grandparent is StopPanel, so this hides the whole pause panel after it has
            // been filled.
            giftContent.parent.parent.gameObject.SetActive(false);
        }
        SendMessageCenter.SendMessage(E_MessageType.PlayerStateListener);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitGiftEneity()
    {
        giftContent = GameObject.Find("PlayerUi(Clone)/StopPanel/Bg/Main").transform;
        // Destroy is deferred to the end of the frame, so childCount and the child indexes stay
        // stable while this loop runs. The old entries sit beside the new ones until then.
        for (int i = 0; i < giftContent.childCount; i++)
        {
            Destroy(giftContent.GetChild(i).gameObject);
        }
        GameObject[] gameObjects = new GameObject[8];
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i] = Instantiate(giftEneity);
            gameObjects[i].transform.SetParent(giftContent);
            // SetParent keeps world scale by default, which under a scaled canvas changes the
            // local scale, so it is reset to 1.
            gameObjects[i].transform.localScale = new Vector3(1, 1, 1);
        }
        // Panel order follows array order: Hp, Mp, Attack, Energy, ShootDis, Speed, RollDis,
        // RollSize.
        gameObjects[0].GetComponent<GiftEneityScript>().InitGift(E_PlayerGift.Hp);
        gameObjects[1].GetComponent<GiftEneityScript>().InitGift(E_PlayerGift.Mp);
        gameObjects[2].GetComponent<GiftEneityScript>().InitGift(E_PlayerGift.Attack);
        gameObjects[3].GetComponent<GiftEneityScript>().InitGift(E_PlayerGift.Energy);
        gameObjects[4].GetComponent<GiftEneityScript>().InitGift(E_PlayerGift.ShootDis);
        gameObjects[5].GetComponent<GiftEneityScript>().InitGift(E_PlayerGift.Speed);
        gameObjects[6].GetComponent<GiftEneityScript>().InitGift(E_PlayerGift.RollDis);
        gameObjects[7].GetComponent<GiftEneityScript>().InitGift(E_PlayerGift.RollSize);
    }

    private void InitPlayerPrefabs()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so with no saved keys every count, and
        // therefore every bonus, starts at 0.
        AddAttackCount = PlayerPrefs.GetInt("AddAttack");
        AddEnergyCount = PlayerPrefs.GetInt("AddEnergy");
        AddHpCount = PlayerPrefs.GetInt("AddHp");
        AddMpCount = PlayerPrefs.GetInt("AddMp");
        AddRollDisCount = PlayerPrefs.GetInt("AddRollDis");
        AddRollSizeCount = PlayerPrefs.GetInt("AddRollSize");
        AddShootDisCount = PlayerPrefs.GetInt("AddShootDis");
        AddSpeedCount = PlayerPrefs.GetInt("AddSpeed");
    }
}
