/*
 * Stateless extension helpers for lists, dictionaries, strings, colliders and transforms, plus a
 * random sign vector.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 静态类请不要写潜在的不可逆的方法
/// </summary>
public static class AllStatic
{
    /// <summary>
    /// 在列表里添加一个对象
    /// </summary>
    public static void HasAdd<T>(this List<T> l1, T obj)
    {
        // Duplicates are detected with Contains, so an equal item already in the list leaves it
        // unchanged.
        if (l1.Contains(obj))
        {
            return;
        }
        l1.Add(obj);
    }

    public static void HasAdd<T>(this Dictionary<T, T> d1, T key, T obj)
    {
        // An existing key keeps its old value instead of throwing as Add alone would.
        if (d1.ContainsKey(key))
        {
            return;
        }
        d1.Add(key, obj);
    }
    /// <summary>
    /// 查找物体不存则创建
    /// </summary>
    public static Object FindCreatObj(this GameObject game, string name)
    {
        // GameObject.Find only sees active objects, so an inactive one with this name still causes
        // a new empty object to be made.
        GameObject obj = GameObject.Find(name);
        if (obj == null)
        {
            obj = new GameObject(name);
            return obj;
        }
        return obj;
    }
    #region 重写
    /// <summary>
    /// 判断是否能转换为整数
    /// </summary>
    public static bool IsToVal(this string str)
    {
        try
        {
            // Null, non-numeric or out-of-range text throws here and yields false; "12" gives
            // true, "1.5" gives false.
            int.Parse(str);
            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }
    /// <summary>
    /// 分割
    /// </summary>
    public static string[] GetSplit_Fun(this string str, char c)
    {
        // Only outer whitespace is trimmed, so " a,b " split on ',' gives "a" and "b".
        return str.Trim().Split(c);
    }

    /// <summary>
    /// 是否存在组件
    /// </summary>
    public static T HaveComponent_Fun<T>(this Collider collider, T c)
    {
        return collider.GetComponent<T>();
    }
    /// <summary>
    /// 根据自身设置特效大小
    /// </summary>
    public static void EffectSize_Fun(this Transform t1)
    {
        // Includes t1 itself when it has a ParticleSystem.
        foreach (var item in t1.GetComponentsInChildren<ParticleSystem>())
        {
            item.transform.localScale = t1.transform.localScale;
        }
    }
    /// <summary>
    /// 随机x,y,z的三个为正负1和0的数
    /// </summary>
    public static Vector3 RanNormal()
    {
        Vector3 v31;
        v31.x = Random.Range(-1f, 1.1f);
        v31.y = Random.Range(-1f, 1.1f);
        v31.z = Random.Range(-1f, 1.1f);

        // Each component becomes its sign: 0.4 gives 1, -0.7 gives -1, and 0 only on an exact
        // zero.
        v31.x = (v31.x == 0) ? 0 : ((v31.x > 0) ? 1 : -1);
        v31.y = (v31.y == 0) ? 0 : ((v31.y > 0) ? 1 : -1);
        v31.z = (v31.z == 0) ? 0 : ((v31.z > 0) ? 1 : -1);
        return v31;
    }
    #endregion
}
