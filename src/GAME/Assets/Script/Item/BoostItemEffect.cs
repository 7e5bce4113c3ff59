/*
 * Starts a boostType boost on the main character when spawned, skipping a missing or dead
 * character, and always destroys itself right after.
 */
using UnityEngine;

/// <summary>
/// 冲刺道具效果: 让玩家立即开始强力冲刺, 冲刺由冲刺控制器自己结束
/// </summary>
public class BoostItemEffect : MonoBehaviour
{
    public BoostController.BoostType boostType = BoostController.BoostType.Power;

    void Start()
    {
        MainCharacter character = MainCharacter.GetInstance();
        if (character != null && !character.IsDead)
        {
            character.BoostController.StartBoost(boostType);
        }
        Destroy(gameObject);
    }
}
