/*
 * Registers itself as a game-setting modifier for its lifetime. Modify multiplies
 * setting.attackScale by 1 plus this attackScale, so 0.5 gives 1.5 times. Both start and end call
 * Refresh after changing the modifier list.
 */
using UnityEngine;

/// <summary>
/// 狂怒状态: 持续期间攻击力提高attackScale(作为游戏设置的修改器加入GameConfig)
/// </summary>
public class FuryStatus : BaseCharacterStatus, IGameSettingModifier
{
    public float attackScale;

    public override void OnStatusStart()
    {
        base.OnStatusStart();
        if (GameConfig.GetInstance())
        {
            GameConfig.GetInstance().AddModifier(this);
            GameConfig.GetInstance().Refresh();
        }
    }

    public override void OnStatusEnd()
    {
        if (GameConfig.GetInstance())
        {
            GameConfig.GetInstance().RemoveModifier(this);
            GameConfig.GetInstance().Refresh();
        }
    }

    public void Modify(GameSetting setting)
    {
        setting.attackScale *= 1 + attackScale;
    }
}
