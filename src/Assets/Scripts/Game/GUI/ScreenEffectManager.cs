/*
 * Turns named screen effects on and off. Plain effects are switched by activating their objects,
 * and particle effects by playing or stopping the system. A lookup matches the object name, so the
 * first entry with that name is used and an unknown name does nothing.
 */
using UnityEngine;

/// <summary>
/// 屏幕效果管理器: 按名字打开/关闭屏幕效果(淡入, 技能屏幕)和屏幕粒子(速度线), 效果物体是管理器的子物体
/// </summary>
public class ScreenEffectManager : MonoBehaviour
{
    public GameObject[] effects;
    public ParticleSystem[] particleEffects;

    private static ScreenEffectManager instance;

    public static ScreenEffectManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(ScreenEffectManager)) as ScreenEffectManager;
            if (!instance)
            {
                GameDebug.Log("Can not find ScreenEffectManager instance");
            }
        }
        return instance;
    }

    void OnDisable()
    {
        instance = null;
    }

    public void StartEffect(string name)
    {
        GameObject effect = System.Array.Find(effects, x => x.name == name);
        if (effect != null)
        {
            effect.SetActive(true);
        }
    }

    public void StopEffect(string name)
    {
        GameObject effect = System.Array.Find(effects, x => x.name == name);
        if (effect != null)
        {
            effect.SetActive(false);
        }
    }

    public void StartParticleEffect(string name)
    {
        ParticleSystem particle = System.Array.Find(particleEffects, x => x.name == name);
        if (particle != null)
        {
            particle.gameObject.SetActive(true);
            // The object is activated before Play because a particle system on an inactive object
            // does not run.
            particle.Play();
        }
    }

    public void StopParticleEffect(string name)
    {
        ParticleSystem particle = System.Array.Find(particleEffects, x => x.name == name);
        if (particle != null)
        {
            // Stop leaves the object active, and particles already emitted finish their lifetime.
            particle.Stop();
        }
    }

    /// <summary>
    /// Plain effects are deactivated here, while particle objects stay active and only stop.
    /// </summary>
    public void StopAllEffects()
    {
        foreach (GameObject effect in effects)
        {
            effect.SetActive(false);
        }
        foreach (ParticleSystem particle in particleEffects)
        {
            particle.Stop();
        }
    }
}
