/*
 * Anchor for a locked target: SetTarget moves it under the MarkS container, then it follows the
 * target's x and z at height 1, snapping immediately on enable.
 */
using UnityEngine;

//作为锁定目标的描点
public class LockY : MonoBehaviour
{
    Transform Target;

    public void SetTarget(Transform t)
    {
        Target = t;
        transform.parent = Singleton<GlobalDatas>.Instance.FindCreate("MarkS").transform;
    }

    private void OnEnable()
    {
        FixedUpdate();
    }

    private void FixedUpdate()
    {
        if(Target !=null)
        {
            transform.position = new Vector3(Target.position.x,1, Target.position.z);
        }
    }
}
