/*
 * Turns a hurt effect object on and hides it again duration seconds later through Invoke.
 */
using UnityEngine;

/// <summary>
/// 角色信息效果: 玩家受伤时角色信息(血条)上闪一下受伤特效
/// </summary>
public class CharacterInfoEffect : MonoBehaviour
{
    public GameObject effect;
    public float duration = 0.5f;

    private static CharacterInfoEffect instance;

    public static CharacterInfoEffect GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(CharacterInfoEffect)) as CharacterInfoEffect;
        }
        return instance;
    }

    void OnDisable()
    {
        instance = null;
    }

    public void StartEffect()
    {
        effect.SetActive(true);
        // Cancelling first restarts the timer on repeated hits, so the effect stays up for
        // duration after the last hit.
        CancelInvoke("StopEffect");
        Invoke("StopEffect", duration);
    }

    void StopEffect()
    {
        effect.SetActive(false);
    }
}
