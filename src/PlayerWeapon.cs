/*
 * Holds the player's equipped and back weapon IDs, where "0" means an empty slot. For each weapon
 * it loads the config and bullet prefab and rebuilds the model objects under the hand and gun
 * mount points. Weapons are swapped with the on-screen change button or the K key. While the
 * player touches a weapon pickup with both slots full, that button is rewired to trade the
 * equipped weapon for the pickup until the player leaves. Supplies pickups restore stats up to
 * their maximum, add gift points, or open skill screens; shop items are shown through PlayerUi
 * instead. InitWeapon must run before InitWeaponModel, which reads the weapon it sets.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GameCore;

public class PlayerWeapon : MonoBehaviour
{
    /// <summary>
    /// Equipped weapon ID; it starts as "1".
    /// </summary>
    string weaponId = "1";
    public string WeaponId
    {
        get
        {
            return weaponId;
        }
        set
        {
            weaponId = value;
        }
    }

    /// <summary>
    /// Back weapon ID; "0" means there is no back weapon, which blocks swapping.
    /// </summary>
    string backWeaponId = "0";
    public string BackWeaponId
    {
        get
        {
            return backWeaponId;
        }
        set
        {
            backWeaponId = value;
        }
    }

    WeaponCfg weapon;
    public WeaponCfg Weapon
    {
        get
        {
            return weapon;
        }
        set
        {
            weapon = value;
        }
    }
    Transform takeGunPos;   //取出武器的挂载点
    Transform backGunPos;   //备武器的挂载点
    Button changeWeaponBtn; //切换武器按钮
    Transform rightHand;    //右手
    GameObject attackEffect;
    GameObject bullet;
    public GameObject Bullet
    {
        get
        {
            return bullet;
        }
        set
        {
            bullet = value;
        }
    }
    PlayerUi playerUi;

    /// <summary>
    /// The mount points are found by child name and the button by its scene path. If the path is
    /// absent, GameObject.Find returns null and the GetComponent call throws.
    /// </summary>
    private void Awake()
    {
        takeGunPos = GameTool.FindTheChild(gameObject, "GunEneity");
        backGunPos = GameTool.FindTheChild(gameObject, "BackGun");
        changeWeaponBtn = GameObject.Find("EasyTouchControlsCanvas/ChangeWeaponBtn").GetComponent<Button>();
        rightHand = GameTool.FindTheChild(gameObject, "mixamorig:RightHand");
        changeWeaponBtn.onClick.AddListener(ChangeWeapon);
    }

    void Start()
    {
        // Looks PlayerUi up by its instantiated name, so that prefab must already be in the scene
        // when Start runs.
        playerUi = GameObject.Find("PlayerUi(Clone)").GetComponent<PlayerUi>();
    }

    /// <summary>
    /// Unity calls OnEnable after Awake, so the mount points already exist when the models are
    /// rebuilt.
    /// </summary>
    private void OnEnable()
    {
        InitWeapon();
        InitWeaponModel();
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.K))
        {
            ChangeWeapon();
        }
    }

    private void OnDisable()
    {
        
    }

    public void InitWeapon()
    {
        string bulletStr = "";
        // With an equipped ID of "0" nothing is loaded, but the message is still sent. If the new
        // weapon has no BulletName, Bullet keeps the previous prefab.
        if (WeaponId != "0")
        {
            Weapon = CfgController.Instance.ReadWeaponCfg(WeaponId);
            if (CfgController.Instance.ReadWeaponCfg(WeaponId).BulletName != "")
            {
                bulletStr = CfgController.Instance.ReadWeaponCfg(WeaponId).BulletName;
                Bullet = Resources.Load<GameObject>("GamePrefabs/PlayerBullet/"+bulletStr);
            }
        }

        SendMessageCenter.SendMessage(E_MessageType.PlayerWeaponListener);
    }

    // 初始化武器模型
    public void InitWeaponModel()
    {
        if (WeaponId != "0")
        {
            // Destroy is deferred to the end of the frame, so iterating with childCount while
            // destroying still reaches every child.
            for (int i = 0; i < takeGunPos.childCount; i++)
            {
                Destroy(takeGunPos.GetChild(i).gameObject);
            }
            if (rightHand.childCount > 0)
            {
                Destroy(rightHand.GetChild(0).gameObject);
            }

            // Knife-type weapons mount on the right hand with a fixed Euler rotation of (0, 260,
            // 120). All other weapons go on the gun mount with no rotation. Both mounts are
            // cleared first, so switching between a knife and a gun leaves no leftover model.
            if (weapon.WeaponType != E_WeaponType.Knife0)
            {
                GameObject gun = Instantiate(Resources.Load("GamePrefabs/Weapons/" + weapon.PrefabName) as GameObject, Vector3.zero, Quaternion.identity);
                gun.transform.SetParent(takeGunPos);
                gun.transform.localPosition = Vector3.zero;
                gun.transform.localRotation = Quaternion.identity;
            }
            else
            {
                GameObject gun = Instantiate(Resources.Load("GamePrefabs/Weapons/" + weapon.PrefabName) as GameObject, Vector3.zero, Quaternion.identity);
                gun.transform.SetParent(rightHand);
                gun.transform.localPosition = new Vector3(0, 0, 0);
                gun.transform.localRotation = Quaternion.Euler(0, 260, 120);
            }
        }
        

        // The back mount is cleared and rebuilt only while a back weapon exists.
        if (BackWeaponId != "0")
        {
            for (int i = 0; i < backGunPos.childCount; i++)
            {
                Destroy(backGunPos.GetChild(i).gameObject);
            }
            GameObject backGun = Instantiate(Resources.Load("GamePrefabs/Weapons/" + CfgController.Instance.ReadWeaponCfg(BackWeaponId).PrefabName) as GameObject, Vector3.zero, Quaternion.identity);
            backGun.transform.SetParent(backGunPos);
            backGun.transform.localPosition = Vector3.zero;
            backGun.transform.localRotation = Quaternion.identity;
            E_WeaponType weaponType = CfgController.Instance.ReadWeaponCfg(BackWeaponId).WeaponType;
        }
        
    }
    //切换武器
    void ChangeWeapon()
    {
        // Finds the button again if it has been destroyed, since Unity's null check is true for
        // destroyed objects.
        if(changeWeaponBtn == null)
        {
            changeWeaponBtn = GameObject.Find("EasyTouchControlsCanvas/ChangeWeaponBtn").GetComponent<Button>();
        }
        if (backWeaponId != "0")
        {
            // If the player is shooting, ShootUp is called before the weapons are swapped.
            if(GetComponent<PlayerController>().OnShoot)
            {
                GetComponent<PlayerController>().ShootUp(gameObject);
            }
            // Swaps the two IDs and then reloads both the config and the models for the new pair.
            string str = weaponId;
            weaponId = backWeaponId;
            backWeaponId = str;
            InitWeapon();
            InitWeaponModel();
            // Shows the new weapon's name as floating text at the player's position.
            string name = CfgController.Instance.ReadWeaponCfg(WeaponId).Name;
            GlobalDatas.Instance.InsValue(name, Color.white, 20, transform.position, new Color(0, 0.5f, 1, 0.5f));
            // The integer Random.Range excludes its upper bound, so num is 1 or 2 and plays "Gun
            // Reload 1" or "Gun Reload 2".
            int num = Random.Range(1, 3);
            AudioManager.Instance.PlayEffectMusic("Gun Reload " + num);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Prop" && other.GetComponent<PropScript>() != null)
        {
            PropScript prop = other.GetComponent<PropScript>();
            //如果不是商店道具
            if (!prop.IsGoods)
            {
                if (prop.PropId != "0" && prop.PropType == E_PropType.Weapon)
                {
                    // With both slots full, the pickup is not taken. Instead the button's icon
                    // turns red and its only listener trades the equipped weapon for this pickup;
                    // OnTriggerExit restores it.
                    if (backWeaponId != "0")
                    {
                        if (changeWeaponBtn == null)
                        {
                            changeWeaponBtn = GameObject.Find("EasyTouchControlsCanvas/ChangeWeaponBtn").GetComponent<Button>();
                        }
                        changeWeaponBtn.transform.GetChild(1).GetComponent<Image>().color = Color.red;
                        changeWeaponBtn.onClick.RemoveAllListeners();
                        changeWeaponBtn.onClick.AddListener(() => { ChangeBackWeapon(prop); });
                    }
                    else
                    {
                        // With an empty back slot, the pickup goes to the back slot and
                        // ChangeWeapon swaps it into the hand. For example, weapon "1", back "0"
                        // and pickup "5" end as weapon "5" and back "1".
                        backWeaponId = prop.PropId;
                        InitWeapon();
                        InitWeaponModel();
                        ChangeWeapon();
                        // Destroy takes effect at the end of the frame, so the collider is
                        // disabled first.
                        prop.GetComponent<BoxCollider>().enabled = false;
                        Destroy(prop.gameObject);
                    }
                }
                else if (prop.PropId != "0" && prop.PropType == E_PropType.Supplies)
                {
                    int num = CfgController.Instance.ReadSuppliesCfg(prop.PropId).Value;
                    switch (CfgController.Instance.ReadSuppliesCfg(prop.PropId).Type)
                    {
                        case "hp":
                            AudioManager.Instance.PlayEffectMusic("Buff_Power Up 1");
                            // Each stat is clamped to its maximum: HP 90 with max 100 and num 20
                            // becomes 100, while HP 70 becomes 90.
                            if (GameManager.Instance.PlayerHp + num > GameManager.Instance.MaxHp)
                            {
                                GameManager.Instance.PlayerHp = GameManager.Instance.MaxHp;
                            }
                            else
                            {
                                GameManager.Instance.PlayerHp += num;
                            }
                            break;
                        case "mp":
                            AudioManager.Instance.PlayEffectMusic("Buff_Power Up 1");
                            if (GameManager.Instance.PlayerMp + num > GameManager.Instance.MaxMp)
                            {
                                GameManager.Instance.PlayerMp = GameManager.Instance.MaxMp;
                            }
                            else
                            {
                                GameManager.Instance.PlayerMp += num;
                            }
                            break;
                        case "energy":
                            AudioManager.Instance.PlayEffectMusic("Buff_Power Up 18");
                            if (GameManager.Instance.PlayerEnergy + num > GameManager.Instance.MaxEnergy)
                            {
                                GameManager.Instance.PlayerEnergy = GameManager.Instance.MaxEnergy;
                            }
                            else
                            {
                                GameManager.Instance.PlayerEnergy += num;
                            }
                            break;
                        case "gift":
                            AudioManager.Instance.PlayEffectMusic("Buff_Power Up 8");
                            // Only the gift with ID "10" adds points, using that config's Value.
                            // Other gift IDs only play the sound.
                            if (prop.PropId == "10")
                            {
                                GetComponent<PlayerGift>().AddValue += CfgController.Instance.ReadSuppliesCfg("10").Value;
                                playerUi.StopBtnTips();
                                GlobalDatas.Instance.InsTopRText_Fun("加点可用");
                            }
                            break;

                        case "intensify":
                            AudioManager.Instance.PlayEffectMusic("Buff_Power Up 14");
                            // The skill screens open after a 0.5 s delay, run in a coroutine.
                            StartCoroutine(GetIntensify());
                            break;
                        case "unIntensify":
                            AudioManager.Instance.PlayEffectMusic("Buff_Power Up 14");
                            StartCoroutine(DropIntensify());
                            break;
                        default:
                            Debug.Log("添加了未知类型道具");
                            break;
                    }
                }
            }
            else
            {
                // Shop items are never picked up here; the goods panel is shown instead.
                playerUi.ShowGoods(prop);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Prop")
        {
            var prop = other.GetComponent<PropScript>();
            if (prop != null)
            {
                //如果不是商店道具
                if (!prop.IsGoods)
                {
                    if (changeWeaponBtn == null)
                    {
                        changeWeaponBtn = GameObject.Find("EasyTouchControlsCanvas/ChangeWeaponBtn").GetComponent<Button>();
                    }
                    // Leaving any non-shop prop resets the button to a plain swap and a
                    // translucent icon (alpha 0.4), undoing the red state set in OnTriggerEnter.
                    changeWeaponBtn.onClick.RemoveAllListeners();
                    changeWeaponBtn.onClick.AddListener(ChangeWeapon);
                    changeWeaponBtn.transform.GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
                }
                else
                {
                    playerUi.HideGoods();
                }
            }
        }
    }

    /// <summary>
    /// Trades the equipped weapon for a pickup and leaves the back weapon untouched. The old
    /// equipped ID is written into the pickup, which rebuilds its model, so weapon "1" and pickup
    /// "5" become weapon "5" and pickup "1".
    /// </summary>
    void ChangeBackWeapon(PropScript prop)
    {
        string str = WeaponId;
        WeaponId = prop.PropId;
        InitWeapon();
        InitWeaponModel();
        prop.PropId = str;
        prop.InitModel();
        changeWeaponBtn.transform.GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
        changeWeaponBtn.onClick.RemoveAllListeners();
        changeWeaponBtn.onClick.AddListener(ChangeWeapon);

        string name = CfgController.Instance.ReadWeaponCfg(WeaponId).Name;
        GlobalDatas.Instance.InsValue(name, Color.white, 20, transform.position, new Color(0, 0.5f, 1, 0.5f));
        int num = Random.Range(1, 3);
        AudioManager.Instance.PlayEffectMusic("Gun Reload " + num);
    }

    IEnumerator GetIntensify()
    {
        yield return new WaitForSeconds(0.5f);
        UiManager.Instance.ShowUI(E_UIID.GetSkillUi);
    }

    IEnumerator DropIntensify()
    {
        yield return new WaitForSeconds(0.5f);
        UiManager.Instance.ShowUI(E_UIID.DropSkillUi);
    }

    //重新获取切换武器按钮 添加事件监听
    public void GetChangeWeaponBtn()
    {
        changeWeaponBtn = GameObject.Find("EasyTouchControlsCanvas/ChangeWeaponBtn").GetComponent<Button>();
        changeWeaponBtn.onClick.RemoveAllListeners();
        changeWeaponBtn.onClick.AddListener(ChangeWeapon);
    }

    /// <summary>
    /// Trades only when a back weapon exists. With an empty back slot, or for a non-weapon prop,
    /// nothing happens here.
    /// </summary>
    public void BuyWeapon(PropScript getProp)
    {
        if (getProp.PropType == E_PropType.Weapon)
        {
            if (backWeaponId != "0")
            {
                ChangeBackWeapon(getProp);
            }
        }
        else
        {
            return;
        }
    }
}
