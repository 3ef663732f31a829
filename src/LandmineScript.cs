/*
 * Implements a landmine that arms the first time the player enters its trigger. Arming disables
 * the sphere collider, speeds up the warning particles and shakes the inner model for boomTime
 * seconds. When the shake completes, the collider comes back as the blast area, an explosion copy
 * and a sound are spawned, and the mine is destroyed 0.2 s later. While armed, players without
 * trap or landmine immunity take playerAtk and are knocked back, and enemies take enemyAtk with
 * floating damage text.
 */
using UnityEngine;
using DG.Tweening;
public class LandmineScript : MonoBehaviour
{
    float boomTime = 1;
    bool boomState;
    Transform animTra;
    Tweener twe;
    SphereCollider attackCollider;
    GameObject expEffect;
    //攻击范围提示例子
    ParticleSystem ps;
    /// <summary>
    /// Enemies take five times the damage players do.
    /// </summary>
    int enemyAtk = 50;
    int playerAtk = 10;
    void Awake()
    {
        animTra = transform.GetChild(0);
        attackCollider = GetComponent<SphereCollider>();
        expEffect = transform.Find("NovaRed").gameObject;
        ps = transform.Find("AttackPointTips").GetComponent<ParticleSystem>();
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Shake()
    {
        // The shake runs for boomTime seconds, so the blast comes one second after the player
        // steps on the mine.
        twe = animTra.DOShakePosition(boomTime, 0.2f, 40,90,false,false);
        twe.OnComplete(() =>
        {
            // Re-enabling the trigger gives everything already inside a fresh OnTriggerEnter,
            // which now sees boomState true and deals damage.
            attackCollider.enabled = true;
            // The explosion child is copied, placed 0.6 above the mine and halved in size; the
            // copy outlives the mine and is removed after 3 s.
            GameObject prefab = Instantiate(expEffect);
            prefab.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.6f, this.transform.position.z);
            prefab.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            prefab.GetComponent<ParticleSystem>().Play();
            UnitySingleton<AudioManager>.Instance.PlayEffectMusic("Explosion 18");
            Destroy(prefab, 3.0f);
            // The blast collider stays active for the 0.2 s before the mine is removed.
            Destroy(this.gameObject, 0.2f);
        });
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (boomState == false)
            {
                attackCollider.enabled = false;
                boomState = true;
                // Faster warning particles signal that the mine is armed.
                ps.playbackSpeed = 5;
                Shake();
            }
            else
            {
                if (!(other.GetComponent<PlayerSkill>().ImmuneTrap || other.GetComponent<PlayerSkill>().ImmuneLandmine))
                {
                    other.GetComponent<PlayerController>().ToBeAttack(playerAtk);
                    other.GetComponent<PlayerState>().AddStruck(transform);
                    UnitySingleton<GameManager>.Instance.Enemyhit = "地雷";
                }
            }
        }
        else if (other.tag == "Enemy")
        {
            // Enemies walking over an unarmed mine neither trigger nor take damage.
            if (boomState == true)
            {
                WorldTxtDatas wdatas;
                wdatas = new WorldTxtDatas();
                wdatas._Contents = enemyAtk.ToString();
                wdatas.Fontsize = 53;
                wdatas._TxtColor = new Color(1, 0.8f, 0);
                wdatas._OutColor = new Color(1, 0.5f, 0.2f);
                other.GetComponent<EnemyClass>().MinHP(enemyAtk, transform, wdatas);
            }
        }
    }
}
