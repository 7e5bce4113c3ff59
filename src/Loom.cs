/*
 * Runs actions on Unity's main thread. Any thread calls QueueOnMainThread, which appends to the
 * shared static list under a lock and creates the persistent Loom object if none exists. Each
 * frame, Update moves the whole list into currentActions under the same lock, then runs them
 * outside it in queue order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 把其它线程中的操作放到主线程执行: 队列中的操作在 Loom 的 Update 中依次执行
/// </summary>
public class Loom : MonoBehaviour
{
    private static Loom current;
    private static readonly List<Action> actions = new List<Action>();
    private readonly List<Action> currentActions = new List<Action>();

    /// <summary>
    /// Runs before the first scene loads, so the Loom object usually exists before any queueing.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void Initialize()
    {
        lock (actions)
        {
            if (!current)
            {
                current = new GameObject("Loom").AddComponent<Loom>();
                DontDestroyOnLoad(current.gameObject);
            }
        }
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (actions)
        {
            actions.Add(action);
            if (!current)
            {
                current = new GameObject("Loom").AddComponent<Loom>();
                DontDestroyOnLoad(current.gameObject);
            }
        }
    }

    void Update()
    {
        lock (actions)
        {
            // Running outside the lock means other threads never wait on slow actions; anything
            // queued meanwhile runs next frame.
            currentActions.AddRange(actions);
            actions.Clear();
        }
        foreach (Action action in currentActions)
        {
            action();
        }
        currentActions.Clear();
    }
}
