/*
 * Lazily creates one shared instance of T through its parameterless constructor on first access to
 * Instance and returns that same object afterwards.
 */
using UnityEngine;

// 泛型单例类
public class Singleton<T> where T : new()
{
    private static T instance;
    // 唯一实例的全局访问
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
    // 构造方法
    protected Singleton() { }
}
