/*
 * Returns this object's parent to the shared object pool when Decade is called.
 */
using UnityEngine;

public class AnimationCon : MonoBehaviour
{
    public void Decade()
    {
        ObjectPool.instance.Return(transform.parent.gameObject);
    }
}
