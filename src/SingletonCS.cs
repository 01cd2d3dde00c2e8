/*
 * Lazily creates one shared instance per type argument on first Instance access. Constructing
 * another while one exists logs an error but still completes construction.
 */
using UnityEngine;


public abstract class SingletonCS<T> where T : class, new()
{
    protected static T _Instance;

    public static T Instance
    {
        get
        {
            if (SingletonCS<T>._Instance == null)
            {
                SingletonCS<T>._Instance = new T();
            }
            return SingletonCS<T>._Instance;
        }
    }

    protected SingletonCS()
    {
        if (_Instance != null)
        {
            Debug.LogError("对象为空");
            return;
        }
    }

    public virtual void Init()
    { }
}
