/*
 * Gives static access to the T component on the scene object named UnitySingletonObj, looking it
 * up and caching it; it never adds the component itself.
 */
using UnityEngine;

// 泛型单例类,继承自MonoBehaviour
public class UnitySingleton<T> : MonoBehaviour where T : Component
{
    // 放置脚本对象的节点
    private static GameObject go;

    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // The found node is cached per T, so the name search runs only while go is null.
                if (go == null)
                {
                    // 查找已经挂在指定脚本的节点
                    go = GameObject.Find("UnitySingletonObj");
                    if (go == null)
                    {
                        Debug.LogError("场景里找不到UnitySingletonObj物体");
                        return null;
                    }
                }
                // 在该节点下查找脚本组件
                instance = go.GetComponent<T>();
            }
            return instance;
        }
    }

    protected UnitySingleton() { }
}
