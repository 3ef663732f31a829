/*
 * Returns its game object to the shared object pool one second after each enable, so every reuse
 * from the pool gets a fresh one-second lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG;
using DG.Tweening;
public class RoolAttackScript : MonoBehaviour
{
    private void OnEnable()
    {
        Init();
    }
    public void Init()
    {
        StartCoroutine(ReturnToPool());
    }
    IEnumerator ReturnToPool()
    {
        yield return new WaitForSeconds(1);
        ObjectPool.instance.Return(this.gameObject);
    }
}
