using System;
using System.Linq;
using UnityEngine;

/// <summary>One plain object, made on first use.</summary>
public class Singleton<T> where T : class, new()
{
    private static T _instance;

    public static T GetInstance()
    {
        if (_instance == null) _instance = new T();
        return _instance;
    }

    public static T Instance => GetInstance();
}

/// <summary>The scene's component of type T, created on its own object when the scene has none.</summary>
public class MonoSingleton<T> : MonoBehaviourAG where T : MonoBehaviourAG
{
    private static T _instance;

    public static T GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(T)) as T;
            if (_instance == null) _instance = Create();
        }
        return _instance;
    }

    public static T Instance => GetInstance();

    public static bool IsNull => _instance == null && FindObjectOfType(typeof(T)) == null;

    /// <summary>An abstract T is created as its one concrete subclass.</summary>
    private static T Create()
    {
        var type = typeof(T);
        if (type.IsAbstract) type = type.Assembly.GetTypes().First(_t => !_t.IsAbstract && type.IsAssignableFrom(_t));
        return new GameObject(type.Name).AddComponent(type) as T;
    }
}

/// <summary>Like MonoSingleton, but it survives loading another level.</summary>
public class MonoSingletonPersistent<T> : MonoBehaviourAG where T : MonoBehaviourAG
{
    private static T _instance;

    public static T GetInstance()
    {
        if (_instance == null)
        {
            _instance = MonoSingleton<T>.GetInstance();
            DontDestroyOnLoad(_instance.gameObject);
        }
        return _instance;
    }

    public static T Instance => GetInstance();
}

/// <summary>Only what a loaded scene holds; null while no scene holds it.</summary>
public class MonoSingletonFromScene<T> : MonoBehaviourAG where T : MonoBehaviourAG
{
    public static T _instance;

    public static T GetInstance()
    {
        if (_instance == null) _instance = FindObjectOfType(typeof(T)) as T;
        return _instance;
    }

    public static T Instance => GetInstance();
}

/// <summary>One shared asset of type T.</summary>
public class AutoSerializedAsset<T> where T : ScriptableObject
{
    private static T _instance;

    public static T GetInstance()
    {
        if (_instance == null) _instance = ScriptableObject.CreateInstance<T>();
        return _instance;
    }

    public static T Instance => GetInstance();
}
