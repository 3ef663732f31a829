/*
 * Implements a breakable element bottle that loads all its effect and bullet prefabs in Awake and,
 * in Start, shows only the child model that matches its ElementType. Certain trigger contacts
 * break it: objects on layer 11 or 13, the player while using a skill, or anything carrying a
 * SwordCon. Breaking spawns an ElementArea of the same type, a short-lived shatter object with a
 * sound, and an explosion effect. For fire, frozen and poison it also fires four element bullets
 * in a cross, and then the bottle destroys itself.
 */
using UnityEngine;

public class ElementBottleScript : MonoBehaviour
{
    /// <summary>
    /// Area prefab that receives this bottle's type when the bottle breaks.
    /// </summary>
    GameObject elementObj;
    public ElementType type;
    /// <summary>
    /// Child models inside the bottle; InitElement leaves at most one of them active.
    /// </summary>
    public GameObject fire; 
    public GameObject poison;
    public GameObject frozen;
    public GameObject oil;
    /// <summary>
    /// Shatter prefabs, spawned for one second when the bottle breaks.
    /// </summary>
    GameObject fireBroken;
    GameObject poisonBroken;
    GameObject frozenBroken;
    GameObject oilBroken;
    /// <summary>
    /// Explosion effects spawned alongside the shatter; this script never schedules their removal.
    /// </summary>
    GameObject fireExp;
    GameObject poisonExp;
    GameObject frozenExp;
    GameObject oilExp;
    /// <summary>
    /// There is no oil bullet because oil bottles fire no bullets.
    /// </summary>
    GameObject fireBullet;
    GameObject poisonBullet;
    GameObject frozenBullet;
    void Awake()
    {
        elementObj = Resources.Load("GamePrefabs/Prop/ElementArea") as GameObject;
        fireBroken = Resources.Load("GamePrefabs/Prop/PropBroken/FireBroken") as GameObject;
        poisonBroken = Resources.Load("GamePrefabs/Prop/PropBroken/PoisonBroken") as GameObject;
        frozenBroken = Resources.Load("GamePrefabs/Prop/PropBroken/FrozenBroken") as GameObject;
        oilBroken = Resources.Load("GamePrefabs/Prop/PropBroken/OilBroken") as GameObject;
        fireExp = Resources.Load("GamePrefabs/MeleeEffects/FireExp") as GameObject;
        poisonExp = Resources.Load("GamePrefabs/MeleeEffects/PoisonExp") as GameObject;
        frozenExp = Resources.Load("GamePrefabs/MeleeEffects/FrozenExp") as GameObject;
        oilExp = Resources.Load("GamePrefabs/MeleeEffects/OilExp") as GameObject;
        fireBullet = Resources.Load("GamePrefabs/Prop/FireElementBullet") as GameObject;
        poisonBullet = Resources.Load("GamePrefabs/Prop/PoisonElementBullet") as GameObject;
        frozenBullet = Resources.Load("GamePrefabs/Prop/FrozenElementBullet") as GameObject;
    }
    void Start()
    {
        InitElement();
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnCollisionEnter(Collision other)
    {
    }
    private void OnTriggerEnter(Collider other)
    {
        // && binds tighter than ||, so the PlayerController skill check applies only to colliders
        // tagged Player. The SwordCon lookup runs only when every earlier test is false.
        if (other.gameObject.layer == 11 ||
            other.gameObject.layer == 13 ||
            other.tag == "Player" && other.GetComponent<PlayerController>().OnSkill ||
            other.GetComponent<SwordCon>()!=null)
        {
            GameObject ele = Instantiate(elementObj, transform.position, Quaternion.identity);
            // Instantiate already ran the area's OnEnable, which called InitElement with the
            // prefab's own type, so the type is set and InitElement is called again to show the
            // right particles.
            ele.GetComponent<ElementScript>().type = type;
            ele.GetComponent<ElementScript>().InitElement();
            InstantiateBroken();
            InstantiateBullet();
            // Destroy is deferred to the end of the frame, so the collider is switched off first
            // to stop other contacts in the same frame from breaking the bottle a second time.
            GetComponent<BoxCollider>().enabled = false;
            Destroy(gameObject);
        }
    }
    void InstantiateBroken()
    {
        // Stays null for ElementType.None, which matches no case, so no shatter object or sound is
        // produced.
        GameObject obj = null;
        switch (type)
        {
            case ElementType.Fire:
                obj = Instantiate(fireBroken, transform.position, transform.rotation);
                UnitySingleton<AudioManager>.Instance.PlayEffectMusic("Explosion fireworks 1");
                break;
            case ElementType.Frozen:
                obj = Instantiate(frozenBroken, transform.position, transform.rotation);
                UnitySingleton<AudioManager>.Instance.PlayEffectMusic("Explosion Glass 2");
                break;
            case ElementType.Poison:
                obj = Instantiate(poisonBroken, transform.position, transform.rotation);
                UnitySingleton<AudioManager>.Instance.PlayEffectMusic("Explosion Gas 1");
                break;
            case ElementType.Oil:
                obj = Instantiate(oilBroken, transform.position, transform.rotation);
                UnitySingleton<AudioManager>.Instance.PlayEffectMusic("Explosion Flesh 2");
                break;
        }
        // The shatter pieces disappear one second after the break.
        Destroy(obj, 1);

        // The explosion effect is spawned from here, so it comes after the shatter object and its
        // sound.
        InstantiateExp();
        
    }
    void InstantiateExp()
    {
        switch (type)
        {
            case ElementType.Fire:
                Instantiate(fireExp, transform.position, transform.rotation);
                break;
            case ElementType.Frozen:
                Instantiate(frozenExp, transform.position, transform.rotation);
                break;
            case ElementType.Poison:
                Instantiate(poisonExp, transform.position, transform.rotation);
                break;
            case ElementType.Oil:
                Instantiate(oilExp, transform.position, transform.rotation);
                break;
        }
    }
    /// <summary>
    /// 改变为某种元素容器的样子
    /// </summary>
    public void InitElement()
    {
        // All four models are hidden first so a bottle retyped at runtime never shows two of them.
        fire.SetActive(false);
        poison.SetActive(false);
        frozen.SetActive(false);
        oil.SetActive(false);
        switch (type)
        {
            case ElementType.None:
                Debug.Log("未进行元素容器初始化!");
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

    void InstantiateBullet()
    {
        // Only fire, frozen and poison bottles launch bullets.
        if (type == ElementType.Oil || type == ElementType.None)
        {
            return;
        }
        // The fire default only gives the variable a value on every path; each remaining type sets
        // its own prefab below.
        GameObject prefab=fireBullet;
        // Skill code handed to each projectile: 1 for fire, 2 for frozen, 3 for poison.
        int skill=0;
        switch (type)
        {
            case ElementType.Fire:
                prefab = fireBullet;
                skill = 1;
                break;
            case ElementType.Frozen:
                prefab = frozenBullet;
                skill = 2;
                break;
            case ElementType.Poison:
                prefab = poisonBullet;
                skill = 3;
                break;
        }
        // Four bullets appear 2 units above the bottle with yaws of 0, 90, 180 and 270, so they
        // fly out in a cross. Each one is flagged IsBarbetteBullet.
        var bullet= Instantiate(prefab, new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), Quaternion.Euler(0, 0, 0));
        bullet.GetComponent<SciFiArsenal.SciFiProjectileScript>().skill = skill;
        bullet.GetComponent<SciFiArsenal.SciFiProjectileScript>().IsBarbetteBullet = true;
        bullet = Instantiate(prefab, new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), Quaternion.Euler(0, 90, 0));
        bullet.GetComponent<SciFiArsenal.SciFiProjectileScript>().skill = skill;
        bullet.GetComponent<SciFiArsenal.SciFiProjectileScript>().IsBarbetteBullet = true;
        bullet = Instantiate(prefab, new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), Quaternion.Euler(0, 180, 0));
        bullet.GetComponent<SciFiArsenal.SciFiProjectileScript>().skill = skill;
        bullet.GetComponent<SciFiArsenal.SciFiProjectileScript>().IsBarbetteBullet = true;
        bullet = Instantiate(prefab, new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), Quaternion.Euler(0, 270, 0));
        bullet.GetComponent<SciFiArsenal.SciFiProjectileScript>().skill = skill;
        bullet.GetComponent<SciFiArsenal.SciFiProjectileScript>().IsBarbetteBullet = true;
    }
}
