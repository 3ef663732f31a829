/*
 * Attaches the water surface to a parent, 20 units above it, unrotated and at the given scale.
 */
using UnityEngine;

public class WatherCon : MonoBehaviour
{
    //给水面设置父集
    public void SetParent(Transform p, Vector3 size)
    {
        transform.parent = p;
        transform.localPosition = Vector3.up * 20;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = size;
    }
}
