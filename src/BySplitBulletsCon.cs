/*
 * Returns this object to the pool once level time reaches the end time set by SetLife; an end time
 * of zero or less means no expiry.
 */
using UnityEngine;

public class BySplitBulletsCon : MonoBehaviour
{
    public float EndTimer;

    private void FixedUpdate()
    {
        if (EndTimer > 0)
        {
            if (Time.timeSinceLevelLoad >= EndTimer)
            {
                ObjectPool.instance.Return(this.gameObject);
            }
        }
    }

    public void SetLife(float life)
    {
        EndTimer = Time.timeSinceLevelLoad + life;
    }
}
