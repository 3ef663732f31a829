/*
 * Represents a pickup in the world, either a weapon or supplies, identified by PropId with "0"
 * meaning empty. Start builds the pickup's model and a floating name label. Weapon pickups spin
 * every physics step. Supplies that are not shop goods spawn a pooled beam effect on the player
 * and destroy themselves when touched. PlayerWeapon calls InitModel after a weapon trade to
 * rebuild the model for the new ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameCore;

public class PropScript : MonoBehaviour
{
    public string PropId = "3";

    public E_PropType PropType;
    public GameObject weaponEffect;
    int id;
    GameObject effect;

    WorldTxt _WorldTxt;
    bool isGoods;
    public bool IsGoods
    {
        get
        {
            return isGoods;
        }
        set
        {
            isGoods = value;
            // Turns the trigger collider off for 0.2 s and back on, so colliders already
            // overlapping it are reported as entering again and see the new flag.
            StartCoroutine("RestartTrigger");
        }
    }

    void Awake()
    {

    }

    void Start()
    {
        InitModel();
        // The label is a separate object placed 2 units above the pickup and follows this
        // transform.
        _WorldTxt = GlobalDatas.Instance.InsWorldTxT(transform, Vector3.up * 2);
        if (PropType == E_PropType.Supplies)
        {
            _WorldTxt.ThisText.text = CfgController.Instance.ReadSuppliesCfg(PropId).Name;
        }
        else
        {
            _WorldTxt.ThisText.text = CfgController.Instance.ReadWeaponCfg(PropId).Name;
        }
    }

    /// <summary>
    /// Destroys the label together with the pickup. If the label was never created, the exception
    /// is discarded.
    /// </summary>
    private void OnDestroy()
    {
        try
        {
            Destroy(_WorldTxt.gameObject);
        }
        catch (System.Exception)
        {


        }
    }

    void FixedUpdate()
    {
        if (PropType == E_PropType.Weapon)
        {
            // Turns 1 degree per FixedUpdate, which is 50 degrees per second at Unity's default
            // 0.02 s fixed step.
            transform.RotateAround(transform.position, Vector3.up, 1);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (PropType == E_PropType.Supplies)
            {
                if (IsGoods == false)
                {
                    // int.Parse throws for a non-numeric ID. The effect is chosen by ID band: 3 or
                    // below is green, 4–6 yellow, 7–9 blue, and 10 or above YellowBeamUp. For
                    // example, "5" gives the yellow cloud.
                    id = int.Parse(PropId);
                    if (id <= 3)
                    {
                        effect = ObjectPool.instance.Get("BeamUpCloudGreen", other.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
                    }
                    else if (id <= 6)
                    {
                        effect = ObjectPool.instance.Get("BeamUpCloudYellow", other.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
                    }
                    else if (id <= 9)
                    {
                        effect = ObjectPool.instance.Get("BeamUpCloudBlue", other.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
                    }
                    else if (id == 10)
                    {
                        effect = ObjectPool.instance.Get("YellowBeamUp", other.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
                    }
                    else
                    {
                        effect = ObjectPool.instance.Get("YellowBeamUp", other.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
                    }
                    // Parented to the player so the effect follows them.
                    effect.transform.SetParent(other.transform);
                    GetComponent<BoxCollider>().enabled = false;
                    // Destroy is deferred to the end of the frame, so PlayerWeapon's trigger
                    // handler can still read this prop during the same contact.
                    Destroy(gameObject);
                }
            }
        }
    }

    //根据id初始化武器模型
    public void InitModel()
    {
        if (PropId != "0")
        {
            if (PropType == E_PropType.Weapon && CfgController.Instance.ReadWeaponCfg(PropId).PrefabName != "")
            {
                // Child index 1 is treated as the current model and replaced; child 0 is kept.
                if (transform.childCount > 1)
                {
                    Destroy(transform.GetChild(1).gameObject);
                }
                GameObject eff = Resources.Load("GamePrefabs/Weapons/" + CfgController.Instance.ReadWeaponCfg(PropId).PrefabName) as GameObject;
                eff = Instantiate(eff, Vector3.zero, Quaternion.identity);
                eff.transform.SetParent(transform);
                eff.transform.localPosition = new Vector3(0, 0.5f, 0);
                // Knife models are scaled to 0.07 and all other weapons to 1.5.
                if (CfgController.Instance.ReadWeaponCfg(PropId).WeaponType == E_WeaponType.Knife0)
                {
                    eff.transform.localScale = new Vector3(0.07f, 0.07f, 0.07f);
                }
                else
                {
                    eff.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
                // The label is refreshed only once it exists. During Start, InitModel runs before
                // the label is created, and Start sets the text itself.
                if (_WorldTxt != null)
                {
                    if (PropType == E_PropType.Supplies)
                    {
                        _WorldTxt.ThisText.text = CfgController.Instance.ReadSuppliesCfg(PropId).Name;
                    }
                    else
                    {
                        _WorldTxt.ThisText.text = CfgController.Instance.ReadWeaponCfg(PropId).Name;
                    } 
                }
            }
            else if ( PropType == E_PropType.Supplies && CfgController.Instance.ReadSuppliesCfg(PropId).ModelName != "")
            {
                if (transform.childCount > 1)
                {
                    Destroy(transform.GetChild(1).gameObject);
                }
                // Supplies models sit 0.25 units up and keep their prefab scale.
                GameObject supplies = Instantiate(Resources.Load("GamePrefabs/Prop/" + CfgController.Instance.ReadSuppliesCfg(PropId).ModelName) as GameObject);
                supplies.transform.SetParent(transform);
                supplies.transform.localPosition = new Vector3(0, 0.25f, 0);
                supplies.transform.SetParent(transform);
            }
        }
    }

    IEnumerator RestartTrigger()
    {
        GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(0.2f);
        GetComponent<BoxCollider>().enabled = true;
    }
}
