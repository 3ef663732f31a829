/*
 * Raises its spikes every reTime seconds with DOTween; while up, its trigger hurts a player
 * lacking trap immunity for 10 once per raise and records the trap in Enemyhit, and hurts any
 * entering enemy for 20 with a floating number.
 */
using UnityEngine;
using DG;
using DG.Tweening;
public class SpikeTrapScript : MonoBehaviour
{
    public float reTime = 3;
    private float time=0;//计时
    /// <summary>
    /// Starts true so no hit lands before the first raise; the rise's OnPlay clears it and a player
    /// hit sets it again, limiting the player to one hit per raise.
    /// </summary>
    bool attackPlayer = true;
    BoxCollider attackCollider;
    Transform animTra;
    Tweener twe;


    private void Awake()
    {
        attackCollider = GetComponent<BoxCollider>();
        animTra = transform.Find("TrapItem");
    }
    void Start()
    {
        time = reTime;
    }

    private void FixedUpdate()
    {
        // The countdown runs on during the 0.3 s rise and 0.4 s fall, so reTime 3 starts a raise
        // about every 3 s.
        if (time <= 0)
        {
            time = reTime;
            Attack();
        }
        else
        {
            time -= Time.deltaTime;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player"&& !attackPlayer&&!other.GetComponent<PlayerSkill>().ImmuneTrap)
        {
            other.GetComponent<PlayerController>().ToBeAttack(10, false);
            UnitySingleton<GameManager>.Instance.Enemyhit = "地刺";
            attackPlayer = true;
        }
        else if (other.tag == "Enemy")
        {
            WorldTxtDatas worldTxt = default(WorldTxtDatas);
            worldTxt._Contents = 20.ToString();
            worldTxt.Fontsize = 53;
            worldTxt._TxtColor = new Color(1, 1, 1);
            worldTxt._OutColor = new Color(0, 0, 0, 0.5f);
            other.GetComponent<EnemyClass>().MinHP(20, transform, worldTxt);
        }
    }
    void Attack()
    {
        twe = animTra.DOLocalMoveY(1.5f, 0.3f).OnPlay(() =>
         {
             attackCollider.enabled = true;
             attackPlayer = false;
         }).OnComplete(() =>
         {
             twe = animTra.DOLocalMoveY(0, 0.4f).OnComplete(() => {
                 attackCollider.enabled = false;
             });
         });
    }
}
