/*
 * Moves a pooled coin in two phases: on enable it picks a random point near its spawn, flies there
 * at 0.2 units per physics step and lingers, then flies at 0.5 toward the object named Player and,
 * on arrival, adds one gold, plays Clip and returns itself to the pool. Pindex tracks the phase
 * and StopTimer the linger left.
 */
using UnityEngine;

public class EnemyMoney : MonoBehaviour
{
    public Transform Money;
    public AudioClip Clip;

    private Transform PlayerTran;
    Vector3[] MoveToPoints;
    int Pindex;

    float StopTimer = 1;
    void OnEnable()
    {
        if (PlayerTran == null)
        {
            PlayerTran = GameObject.Find("Player").transform;
        }
        Pindex = 0;
        // Linger scales with squared distance to the player: 2 units away gives 4 / 0.5 / 10 = 0.8
        // seconds, capped at 1.
        StopTimer = Mathf.Min((transform.position - PlayerTran.position).sqrMagnitude / 0.5f / 10, 1);
        MoveToPoints = new Vector3[1];
        MoveToPoints[0] = transform.position + new Vector3(Random.Range(-6, 6), Random.Range(0, 6), Random.Range(-6, 6));
    }

    private void FixedUpdate()
    {
        if (PlayerTran != null)
        {
            Money.localEulerAngles = new Vector3(Money.localEulerAngles.x, Money.localEulerAngles.y + 2, Money.localEulerAngles.z);
            if (Pindex < MoveToPoints.Length)
            {
                if (MovePoint(MoveToPoints[Pindex], 0.2f, ref StopTimer))
                {
                    Pindex++;
                    if (Pindex < MoveToPoints.Length)
                    {
                        StopTimer = 1;
                    }
                    else
                    {
                        // No linger at the player, so the coin is collected on the first step
                        // within reach.
                        StopTimer = 0;
                    }
                }
            }
            else
            {
                if (MovePoint(PlayerTran.position, 0.5f, ref StopTimer))
                {
                    UnitySingleton<GameManager>.Instance.Gold += 1;
                    Singleton<GlobalDatas>.Instance.PlayEffect(Clip, false);
                    ObjectPool.instance.Return(gameObject);
                }
            }
        }
    }


    bool MovePoint(Vector3 point, float speed, ref float timer)
    {
        // Within squared distance 2 it stops moving and only counts the timer down.
        if ((transform.position - point).sqrMagnitude <= 2)
        {
            timer -= UnityEngine.Time.fixedDeltaTime;
            if (timer <= 0)
            {
                return true;
            }
            return false;
        }
        transform.Translate(Vector3.Normalize(point - transform.position) * speed);
        return false;
    }
}
