/*
 * Keeps one static instance per type T, shared by every object of that type. Init stores it and
 * its flags, and Instance returns it, first adding a new GameObject with T when the instance is
 * missing or destroyed and auto-creation was asked for. The new T must call Init itself, in Awake
 * for example, or Instance still returns the old, destroyed value.
 */
using UnityEngine;

/// <summary>
/// 单例基类
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    static T _instance;
    /// <summary>
    /// 实例被销毁后是否自动创建
    /// </summary>
    static bool autoInstantiate;

    public static T Instance {
        get {
            if (!_instance && autoInstantiate) {
                new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 注册单例
    /// </summary>
    /// <param name="isDontDestroyOnLoad">切换场景时是否保留</param>
    /// <param name="isAutoInstantiate">实例不存在时是否自动创建</param>
    protected void Init(T instance, bool isDontDestroyOnLoad, bool isAutoInstantiate) {
        _instance = instance;
        autoInstantiate = isAutoInstantiate;
        if (isDontDestroyOnLoad) {
            DontDestroyOnLoad(instance.gameObject);
        }
    }
}
