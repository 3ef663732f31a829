/*
 * Implements an element area that applies its element's status effects to the player and enemies
 * inside its trigger and reacts with other element areas it touches. Any area except oil fades
 * away after about MaxActiveTime seconds. Entering the trigger applies an effect once and records
 * the target: playerState holds the player while inside, and enemies maps each enemy to a
 * timestamp. FixedUpdate uses those records to re-freeze targets on a timer when the type is
 * Frozen. Fade and FadeAway disable the collider and the script at once and destroy the object one
 * second later, fading the oil mesh over that second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class ElementScript : MonoBehaviour
{
    public ElementType type;//当前元素的类型
    //施加状态附加判断
    float time;                 //施加状态时间的刷新
    /// <summary>
    /// Seconds between passes of the CheckoutElement loop.
    /// </summary>
    float addTime = 1;          //每种状态的加量频率
    PlayerState playerState;    //具有施加状态的玩家状态
    //元素粒子的实体
    public GameObject fire;
    public GameObject poison;
    public GameObject frozen;
    public GameObject oil;
    float activeTime = 0;
    /// <summary>
    /// Seconds between AddFrozen calls on a player standing in a frozen area.
    /// </summary>
    float addForzeTime = 2;
    /// <summary>
    /// Maps each enemy inside to Time.time at entry or at its last freeze; entries are removed on
    /// exit, death or destruction.
    /// </summary>
    private Dictionary<EnemyCon, float> enemies = new Dictionary<EnemyCon, float> { };
    PlayerSkill player;
    GameObject oilToFire;
    /// <summary>
    /// Seconds of life before a non-oil area starts fading.
    /// </summary>
    int MaxActiveTime = 30;
    void Awake()
    {
        oilToFire = Resources.Load("GamePrefabs/MeleeEffects/OilToFireExp") as GameObject;

    }
    private void OnEnable()
    {
        // Re-running InitElement on every enable also resets activeTime, so each spawn or
        // re-enable restarts the lifetime.
        InitElement();
    }
    void FixedUpdate()
    {
        if (type == ElementType.Frozen)
        {
            if (playerState != null)
            {
                // Entering resets time to 0, so a player who stays inside gets AddFrozen 2 s after
                // entry and every 2 s after that.
                time += Time.deltaTime;
                if (time >= addForzeTime)
                {
                    playerState.AddFrozen();
                    time = 0;
                }
            }

            //冰元素：控制冰冻敌人的时间
            if (enemies.Count != 0)
            {
                // Iterates over a copy of the keys because the loop removes entries and rewrites
                // values, which is not allowed while enumerating the dictionary itself.
                foreach (EnemyCon e in new List<EnemyCon>(enemies.Keys))
                {
                    // A destroyed enemy compares equal to null through Unity's overloaded ==, so
                    // its stale entry is dropped.
                    if (e == null)
                    {
                        enemies.Remove(e);
                        continue;
                    }
                    // An enemy that entered at t=10 is frozen at t=12, 14 and so on; it is not
                    // frozen on entry.
                    if (Time.time - enemies[e] >= 2)
                    {
                        enemies[e] = Time.time;
                        e.AddExStatus(ExceptionStatus.Frozen);
                    }
                }
            }
        }

        if (activeTime <= MaxActiveTime)
        {
            activeTime += Time.deltaTime;
        }
        else if (type != ElementType.Oil)
        {
            // FadeAway disables this component before its first yield, so after the first call
            // FixedUpdate stops and Fade is not requested again.
            Fade();
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        //兼容状态添加
        if (other.tag == "Player")
        {
            player = other.GetComponent<PlayerSkill>();
            playerState = other.GetComponent<PlayerState>();
            AddElement();
            // Restarts the frozen timer on every player entry.
            this.time = 0;
        }
        else if (other.tag == "Enemy" && !enemies.ContainsKey(other.GetComponent<EnemyCon>()))
        {
            enemies.Add(other.GetComponent<EnemyCon>(), Time.time);
            AddElement();
        }
        //元素反应:传入另一元素粒子
        if (other.GetComponent<ElementScript>() != null)
        {
            // Both areas in a contact run this check, so fire and frozen cancel each other. Fire
            // also removes poison and oil, but the fire area itself survives those contacts.
            switch (type)
            {
                case ElementType.Fire:
                    if (other.GetComponent<ElementScript>().type == ElementType.Frozen)
                    {
                        Fade();
                    }
                    break;
                case ElementType.Frozen:
                    if (other.GetComponent<ElementScript>().type == ElementType.Fire)
                    {
                        Fade();
                    }
                    break;
                case ElementType.Poison:
                    if (other.GetComponent<ElementScript>().type == ElementType.Fire)
                    {
                        Fade();
                    }
                    break;
                case ElementType.Oil:
                    if (other.GetComponent<ElementScript>().type == ElementType.Fire)
                    {
                        // The oil area is cloned in place and retyped to fire; the clone's
                        // OnEnable showed oil particles, so InitElement runs again to show fire
                        // and reset its lifetime before the original fades.
                        var bom = Instantiate(this.gameObject, this.transform.position, Quaternion.identity);
                        Instantiate(oilToFire, transform.position, Quaternion.identity);
                        bom.GetComponent<ElementScript>().type = ElementType.Fire;
                        bom.GetComponent<ElementScript>().InitElement();
                        Fade();
                    }
                    break;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        //状态消失
        if (other.tag == "Player")
        {
            // Clearing playerState stops both the frozen timer and player effects in AddElement;
            // the player reference itself is kept.
            playerState = null;
        }
        else if (other.tag == "Enemy" && enemies.ContainsKey(other.GetComponent<EnemyCon>()))
        {
            enemies.Remove(other.GetComponent<EnemyCon>());
        }
    }
    /// <summary>
    /// 根据类型初始化元素模型为对应颜色
    /// </summary>
    public void InitElement()
    {
        fire.SetActive(false);
        poison.SetActive(false);
        frozen.SetActive(false);
        oil.SetActive(false);
        activeTime = 0;
        switch (type)
        {
            case ElementType.None:
                Debug.Log("未进行元素初始化!");
                break;
            case ElementType.Fire:
                fire.SetActive(true);
                break;
            case ElementType.Frozen:
                frozen.SetActive(true);
                break;
            case ElementType.Poison:
                poison.SetActive(true);
                break;
            case ElementType.Oil:
                oil.SetActive(true);
                break;
        }

    }
    //状态施加
    IEnumerator CheckoutElement()
    {
        // AddElement handles the player and all enemies in one call, so when both are present each
        // target receives two applications per pass.
        if (type != ElementType.None)
        {
            if (playerState != null)
            {
                AddElement();
            }
            if (enemies.Count > 0)
            {
                AddElement();
            }
        }

        yield return new WaitForSeconds(addTime);
        // Starting itself again by name after addTime seconds makes this a repeating loop once
        // something starts it.
        StartCoroutine("CheckoutElement");
    }
    //状态加减
    void AddElement()
    {
        if (playerState != null)
        {
            switch (type)
            {
                case ElementType.Fire:
                    // Fire and poison respect the player's immunities; frozen and oil always apply
                    // a slow.
                    if (player.ImmuneFire)
                    {
                        break;
                    }
                    else
                    {
                        playerState.AddBurn();
                    }
                    break;
                case ElementType.Frozen:
                    playerState.AddSlow();
                    break;
                case ElementType.Poison:
                    if (player.ImmunePoison)
                    {
                        break;
                    }
                    else
                    {
                        playerState.AddPoisoning();
                    }
                    break;
                case ElementType.Oil:
                    playerState.AddSlow();
                    break;
            }
        }

        // Any exception inside this block ends the enemy pass silently without reaching the
        // caller.
        try
        {
            if (enemies.Count > 0)
            {
                // Iterates over a copy because dead or destroyed enemies are removed during the
                // loop.
                foreach (KeyValuePair<EnemyCon, float> e in new List<KeyValuePair<EnemyCon, float>>(enemies))
                {
                    if (e.Key != null)
                    {
                        // Enemies already in the DeadBody state get no effect and are dropped from
                        // the map.
                        if (!e.Key.GetComponent<EnemyCon>().Status(EnemyStatus.DeadBody))
                        {
                            switch (type)
                            {
                                case ElementType.Fire:
                                    e.Key.GetComponent<EnemyCon>().AddExStatus(ExceptionStatus.Burns, 3, 1, 100);
                                    break;
                                case ElementType.Frozen:
                                    e.Key.GetComponent<EnemyCon>().AddExStatus(ExceptionStatus.Slow, 2);
                                    break;
                                case ElementType.Poison:
                                    e.Key.GetComponent<EnemyCon>().AddExStatus(ExceptionStatus.Poison, 3, 1, 100);
                                    break;
                                case ElementType.Oil:
                                    e.Key.GetComponent<EnemyCon>().AddExStatus(ExceptionStatus.Slow, 2);
                                    break;
                            }
                        }
                        else
                        {
                            enemies.Remove(e.Key);
                        }
                    }
                    else
                    {
                        enemies.Remove(e.Key);
                    }
                }
            }
        }
        catch { }

    }
    //渐隐启动
    public void Fade()
    {
        StartCoroutine("FadeAway");
    }
    //渐隐效果
    IEnumerator FadeAway()
    {
        //粒子渐消
        GameObject par=fire;
        // par starts as fire only so it has a value; for oil the mesh material fades to
        // transparent over 1 second.
        switch (type)
        {
            case ElementType.Fire:
                par = fire;
                break;
            case ElementType.Frozen:
                par = frozen;
                break;
            case ElementType.Poison:
                par = poison;
                break;
            case ElementType.Oil:
                oil.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].DOFade(0, 1);
                break;
        }
        if(par!=null)
        {
            var particle = par.GetComponent<ParticleSystem>().main;
        }
        // Destruction is timed to match the one-second oil fade. The collider and the script are
        // disabled at once so nothing new is affected while the area fades.
        Destroy(gameObject, 1);
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<ElementScript>().enabled = false;
        yield return new WaitForSeconds(0);
    }
}
