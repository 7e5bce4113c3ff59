/*
 * Adds magicResumeScale energy per second, scaled by frame time, to the living main character
 * through its BoostController.
 */
using UnityEngine;

/// <summary>
/// 回能状态: 持续期间不断恢复玩家能量
/// </summary>
public class MagicResumeStatus : BaseCharacterStatus
{
    public float magicResumeScale;

    protected override void OnStatusUpdate()
    {
        base.OnStatusUpdate();

        MainCharacter character = MainCharacter.GetInstance();
        if (character == null || character.IsDead)
            return;

        character.BoostController.IncreaseEnergy(magicResumeScale * Time.deltaTime);
    }
}
