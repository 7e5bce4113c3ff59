/*
 * Each frame, raises the living main character's countdown, capped at maxTime.
 */
using UnityEngine;

/// <summary>
/// 吸血状态: 持续期间不断恢复玩家生命, isScale为真时按最大生命的比例恢复
/// </summary>
public class HemophagiaStatus : BaseCharacterStatus
{
    public float hemophagiaScale;
    public bool isScale = true;

    protected override void OnStatusUpdate()
    {
        base.OnStatusUpdate();

        MainCharacter character = MainCharacter.GetInstance();
        if (character == null || character.IsDead)
            return;

        CountdownController countdown = character.CountdownController;
        // restore is a per-second amount. With isScale on, maxTime 100 and hemophagiaScale 0.02,
        // it adds 2 per second. Otherwise it adds a flat hemophagiaScale per second.
        float restore = isScale ? countdown.maxTime * hemophagiaScale : hemophagiaScale;
        countdown.countdown = Mathf.Min(countdown.countdown + restore * Time.deltaTime, countdown.maxTime);
    }
}
