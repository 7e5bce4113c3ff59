/*
 * Static helpers for gameplay scripts: starting and stopping effect objects, random rolls, finding
 * components, centres and nearest targets, spawning wreck prefabs and drawing collider gizmos. The
 * methods keep no state of their own and work only on their arguments.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏中常用的工具函数: 特效播放, 概率, 目标查找等
/// </summary>
public static class GameHelper
{
    public static void PlayFx(GameObject fx)
    {
        if (fx == null)
        {
            return;
        }
        fx.SetActive(true);
        ParticleSystem particle = fx.GetComponent<ParticleSystem>();
        if (particle != null)
        {
            // Play(true) also starts particle systems on child objects.
            particle.Play(true);
        }
    }

    public static void StopFx(GameObject fx)
    {
        if (fx == null)
        {
            return;
        }
        ParticleSystem particle = fx.GetComponent<ParticleSystem>();
        if (particle != null)
        {
            // An object with a particle system stays active after stopping; only objects without
            // one are deactivated.
            particle.Stop(true);
        }
        else
        {
            fx.SetActive(false);
        }
    }

    public static void DisableParticleSystem(GameObject go)
    {
        // Covers go and its children, but GetComponentsInChildren without arguments skips inactive
        // objects.
        foreach (ParticleSystem particle in go.GetComponentsInChildren<ParticleSystem>())
        {
            particle.Stop(true);
            particle.gameObject.SetActive(false);
        }
    }

    // probability: 0~1
    public static bool TestProbability(float probability)
    {
        // Random.value lies in [0,1], so 0 never passes and 1 passes unless the roll is exactly 1.
        return Random.value < probability;
    }

    // [min, max) 中与 last 不同的随机数 (只有一个可选时返回它)
    public static int GetUniqueRandom(int min, int max, int last)
    {
        if (max - min <= 1)
        {
            return min;
        }
        // Draws from one fewer value and shifts results at or above last up by one; with min 0,
        // max 4, last 2, Range(0,3) gives 0, 1 or 2, and 2 becomes 3. If last lies outside the
        // range, max-1 is never returned.
        int result = Random.Range(min, max - 1);
        if (result >= last && last >= min && last < max)
        {
            result++;
        }
        return result;
    }

    public static Vector3 GetCenterPoint(GameObject go)
    {
        Collider collider = go.GetComponent<Collider>();
        if (collider != null)
        {
            return collider.bounds.center;
        }
        return go.transform.position;
    }

    /// <summary>
    /// Returns the first component on go itself castable to T, which lets T be an interface; null
    /// if none matches.
    /// </summary>
    public static T GetInterface<T>(GameObject go) where T : class
    {
        foreach (Component component in go.GetComponents<Component>())
        {
            T result = component as T;
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    public static GameObject FindNearest(Vector3 position, List<GameObject> targets)
    {
        GameObject nearest = null;
        float minDistance = float.MaxValue;
        foreach (GameObject target in targets)
        {
            if (target == null || !target.activeInHierarchy)
            {
                continue;
            }
            // Squared distance keeps the ordering without a square root; null is returned when
            // every target is null or inactive.
            float distance = (target.transform.position - position).sqrMagnitude;
            if (distance < minDistance)
            {
                minDistance = distance;
                nearest = target;
            }
        }
        return nearest;
    }

    public static GameObject CreateWreck(GameObject prefab, Vector3 position)
    {
        if (prefab == null)
        {
            return null;
        }
        // The clone takes the prefab's own rotation, not one chosen by the caller.
        return (GameObject)Object.Instantiate(prefab, position, prefab.transform.rotation);
    }

    // 在 OnDrawGizmos 中画出碰撞体的包围盒
    public static void DrawCollider(GameObject go, Color color)
    {
        Collider collider = go.GetComponent<Collider>();
        if (collider == null)
        {
            return;
        }
        Gizmos.color = color;
        Gizmos.DrawWireCube(collider.bounds.center, collider.bounds.size);
    }
}
