/*
 * Static helpers for the UI screens and the player: find a child anywhere below a root by name or
 * by path (inactive children too), get a component on it, and read a saved float setting.
 */
using UnityEngine;

public static class GameTool
{
    /// <summary>
    /// 在root下所有层级里找名为name的子物体,name也可以是"a/b"这样的路径;找不到返回null
    /// </summary>
    public static Transform FindTheChild(GameObject root, string name)
    {
        Transform child = root.transform.Find(name);
        if (child != null)
        {
            return child;
        }
        for (int i = 0; i < root.transform.childCount; i++)
        {
            child = FindTheChild(root.transform.GetChild(i).gameObject, name);
            if (child != null)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取子物体上的组件
    /// </summary>
    public static T GetTheChildComponent<T>(GameObject root, string name) where T : Component
    {
        Transform child = FindTheChild(root, name);
        if (child == null)
        {
            return null;
        }
        return child.GetComponent<T>();
    }

    // 读取保存的音量等设置,没保存过时为1
    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key, 1);
    }
}
