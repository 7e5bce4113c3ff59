/*
 * Raises the character's countdown maxTime by hpScale of its current value for duration seconds,
 * adding the same amount to the running countdown. On destroy it removes the added time and clamps
 * countdown to the restored max. With maxTime 60 and hpScale 0.5, addedTime is 30: the max is 90
 * while active and 60 after.
 */
using UnityEngine;

/// <summary>
/// 生命强化道具效果: 生效期间提高玩家的最大生命, 结束时恢复
/// </summary>
public class HpEnhancementEffect : MonoBehaviour
{
    public float duration = 10f;
    public float hpScale = 0.5f;

    private CountdownController countdown;
    private float addedTime;
    private float timer;

    void Start()
    {
        MainCharacter character = MainCharacter.GetInstance();
        if (character == null)
            return;

        countdown = character.CountdownController;
        addedTime = countdown.maxTime * hpScale;
        countdown.maxTime += addedTime;
        countdown.countdown += addedTime;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > duration)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (countdown != null)
        {
            countdown.maxTime -= addedTime;
            countdown.countdown = Mathf.Min(countdown.countdown, countdown.maxTime);
        }
    }
}
