/*
 * When GlobalDatas.IsReData is set, spawns one of most bullet types, each pooled effect, each
 * pooled destroy effect and three element areas in front of this object, keeps them a quarter
 * second, then removes them and destroys itself; otherwise it destroys itself at once. Each Re
 * method fills a list that its Clear method walks, destroying instantiated objects and returning
 * pooled ones. Prefab names are built from enum member names, so each index below the GetEnumLen
 * count must name a prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReCameraCon : MonoBehaviour
{
    List<GameObject> bullets = new List<GameObject>();
    List<GameObject> IEffs = new List<GameObject>();
    List<GameObject> Ides = new List<GameObject>();
    List<GameObject> EAreas = new List<GameObject>();
    public void Start()
    {
        if (Singleton<GlobalDatas>.Instance.IsReData)
        {
            StartCoroutine(ReAll());
        }
        else
        {
            Destroy(gameObject);
        }
    }
    IEnumerator ReAll()
    {
         // All four spawns happen in the same frame, before the wait.
         ReBullet();
         ReInsEffect();
         ReInsDestroy();
         ReInsElementArea();
        yield return new WaitForSeconds(.25f);
        ClearBullet();
        ClearInsEffect();
        ClearInsDestroy();
        ClearInsElementArea();
        Destroy(gameObject);
    }
    public virtual void ReBullet()
    {
        BulletType ps1 = BulletType.PistolsBullet;
        var lens= Singleton<GlobalDatas>.Instance.GetEnumLen(ps1);
        for (int i = 0; i < lens; i++)
        {
            // SplitiBullet is skipped; every other index is cast to BulletType to name a prefab
            // under the Resources folder GamePrefabs/QXPrefab.
            if (i != (int)BulletType.SplitiBullet)
            {
                var bullet = Instantiate(Resources.Load<GameObject>("GamePrefabs/QXPrefab/" + (BulletType)i), transform.position + Vector3.forward, Quaternion.identity);
                bullet.GetComponent<BulletCon>().ReDestroy();
                // Each instance is new, so HasAdd adds every one.
                bullets.HasAdd(bullet);
            }
        }
    }
    public void ClearBullet()
    {
        foreach (var item in bullets)
        {
            Destroy(item.gameObject);
        }
    }


    private void ReInsEffect()
    {
        InsEffect ps1 = InsEffect.Smoke;
        var lens = Singleton<GlobalDatas>.Instance.GetEnumLen(ps1);
        for (int i = 0; i < lens; i++)
        {
                // Placed 10 units along world z from this object.
                var effect = ObjectPool.instance.Get("QXPrefab/" + (InsEffect)i, new Vector3(transform.position.x, transform.position.y, transform.position.z+10), Quaternion.identity);
                IEffs.Add(effect);
        }
    }
    private void ClearInsEffect()
    {
        for (int i = 0; i < IEffs.Count; i++)
        {
            // Pooled objects go back to the pool rather than being destroyed.
            ObjectPool.instance.Return(IEffs[i]);
        }
    }
    private void ReInsDestroy()
    {
        DestroyType item = DestroyType.Boom_NotATK;
        var lens = Singleton<GlobalDatas>.Instance.GetEnumLen(item);
        for (int i = 0; i < lens; i++)
        {
            // DestroyType.Null is skipped.
            if (i!=(int)DestroyType.Null)
            {
                var effect = ObjectPool.instance.Get("QXPrefab/" + (DestroyType)i, new Vector3(transform.position.x, transform.position.y, transform.position.z+ 10), Quaternion.identity);
                Ides.Add(effect);
            }
        }
    }
    private void ClearInsDestroy()
    {
        for (int i = 0; i < Ides.Count; i++)
        {
            ObjectPool.instance.Return(Ides[i]);
        }
    }
    private void ReInsElementArea()
    {
        var fireArea = Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/ElementArea_Fire"), transform.position + Vector3.forward, Quaternion.identity);
        // Areas are spaced 6 units apart: fire at 1, poison at 7 and frozen at 13 units along
        // world z.
        var poisonArea = Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/ElementArea_Poison"), fireArea.transform.position + Vector3.forward*6, Quaternion.identity);
        var frozenArea = Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/ElementArea_Frozen"), poisonArea.transform.position + Vector3.forward * 6, Quaternion.identity);
        EAreas.Add(fireArea);
        EAreas.Add(poisonArea);
        EAreas.Add(frozenArea);
    }
    private void ClearInsElementArea()
    {
        foreach (var item in EAreas)
        {
            Destroy(item.gameObject);
        }
    }
}
