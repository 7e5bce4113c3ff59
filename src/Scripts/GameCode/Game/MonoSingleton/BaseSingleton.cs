/*
 * Keeps the last T to run Awake as the static Instance, which stays null until one has. OnDestroy
 * clears it only while that same component is still stored.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour单例基类, Instance为场景中存活的组件, 子类在Awake中调用base.Awake()
/// </summary>
public class BaseSingleton<T> : MonoBehaviour where T : BaseSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get { return instance; }
    }

    protected virtual void Awake()
    {
        instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
