/*
 * Implements a spike trap that attacks every reTime seconds. Each attack enables the box collider,
 * plays the Attack trigger and freezes the animator 0.18 s in, so the spikes hold for 3 s. It then
 * resumes the animation at double speed, disables the collider and rearms the player hit. A player
 * without trap immunity is hit at most once per attack for 10 damage, while an enemy takes 20 on
 * every entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewSpikeTrapScript : MonoBehaviour
{
    BoxCollider attackCollider;
    float reTime = 5;
    float time;
    bool attackPlayer;
    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
        attackCollider = GetComponent<BoxCollider>();
    }
    void Start()
    {
        // Setting time to reTime puts the first attack 5 s after Start rather than on the first
        // step.
        time = reTime;
    }

    void FixedUpdate()
    {
        if (time <= 0)
        {
            time = reTime;
            // The countdown keeps running during Attack, so attacks start every 5 s and the 3.18 s
            // hold falls inside that period.
            StartCoroutine("Attack");
        }
        else
        {
            time -= Time.deltaTime;
        }
    }

    IEnumerator Attack()
    {
        attackCollider.enabled = true;
        anim.SetTrigger("Attack");
        yield return new WaitForSeconds(0.18f);
        anim.speed = 0;
        yield return new WaitForSeconds(3f);
        anim.speed = 2;
        attackCollider.enabled = false;
        // Clearing the flag lets the next attack hit the player again.
        attackPlayer = false;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !attackPlayer)
        {
            if (!other.GetComponent<PlayerSkill>().ImmuneTrap)
            {
                other.GetComponent<PlayerController>().ToBeAttack(10);
                UnitySingleton<GameManager>.Instance.Enemyhit = "地刺";
                // Immediately after the hit, DoInvincible is called on the player's
                // PlayerController.
                other.GetComponent<PlayerController>().DoInvincible();
                attackPlayer = true;
            }
        }
        else if (other.tag == "Enemy")
        {
            WorldTxtDatas wdatas;
            wdatas = new WorldTxtDatas();
            wdatas._Contents = (20).ToString();
            wdatas.Fontsize = 53;
            wdatas._TxtColor = new Color(1, 1, 1);
            wdatas._OutColor = new Color(0, 0, 0, 0.5f);
            other.GetComponent<EnemyClass>().MinHP(20, transform, wdatas);
        }
    }
}
