/*
 * Shared pool of prefab instances. Get takes a prefab path under Resources GamePrefabs/, reuses an
 * instance returned earlier (they keep Unity's "<prefab>(Clone)" name, which is the pool key) or
 * instantiates a new one, then places and activates it, so its OnEnable runs on every reuse. A
 * missing prefab throws. Return deactivates any object and keeps it; instances destroyed while in
 * the pool, e.g. by a scene load, are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    public static ObjectPool instance = new ObjectPool();

    // 物体名 -> 回收的物体
    private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    public GameObject Get(string path, Vector3 pos, Quaternion rot)
    {
        string key = path.Substring(path.LastIndexOf('/') + 1) + "(Clone)";
        List<GameObject> list;
        if (pool.TryGetValue(key, out list))
        {
            // 去掉已经被销毁的
            list.RemoveAll(o => o == null);
            if (list.Count > 0)
            {
                GameObject go = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                go.transform.position = pos;
                go.transform.rotation = rot;
                go.SetActive(true);
                return go;
            }
        }
        return Object.Instantiate(Resources.Load<GameObject>("GamePrefabs/" + path), pos, rot);
    }

    public void Return(GameObject go)
    {
        go.SetActive(false);
        List<GameObject> list;
        if (!pool.TryGetValue(go.name, out list))
        {
            list = new List<GameObject>();
            pool.Add(go.name, list);
        }
        // 同一个物体可能被回收两次
        if (!list.Contains(go))
        {
            list.Add(go);
        }
    }
}
