/*
 * Timed pooled effect that plays its sound on enable, returns itself to the pool when timer runs
 * out and damages any Player or live Enemy entering its trigger.
 */
using UnityEngine;

public class ReEffect : MonoBehaviour
{
    public AudioClip ExAudio;
    public int ATK = 1;
    public float timer = 0.5f;
    private float EndTime;

    private void OnEnable()
    {
        // No sound during the first half second after a level loads.
        if (Time.timeSinceLevelLoad > 0.5f)
        {
            Singleton<GlobalDatas>.Instance.PlayEffect(ExAudio, false);
        }
        // Expiry uses time since level load, the same clock FixedUpdate compares against.
        EndTime = timer + Time.timeSinceLevelLoad;
    }

    private void FixedUpdate()
    {
        if (Time.timeSinceLevelLoad >= EndTime)
        {
            ObjectPool.instance.Return(gameObject);
            transform.localScale = Vector3.one;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<PlayerController>().ToBeAttack(ATK, true);
            other.GetComponent<PlayerState>().AddStruck(transform);
        }
        else if (other.tag == "Enemy")
        {
            if (!other.GetComponent<EnemyCon>().Status(EnemyStatus.DeadBody))
            {
                WorldTxtDatas wtd = default(WorldTxtDatas);
                // Enemies take four times ATK, e.g. ATK 1 shows and deals 4; dead bodies take
                // nothing.
                wtd._Contents = (ATK * 4).ToString();
                wtd.Fontsize = 53;
                wtd._TxtColor = new Color(1, 0.8f, 0);
                wtd._OutColor = new Color(1, 0.5f, 0.2f);
                other.GetComponent<EnemyCon>().MinHP(ATK * 4, transform, wtd);
            }
        }
    }
}
