/*
 * Base for player statuses. The duration comes from statusDuration.value, which OnStatusStart can
 * overwrite with the player's skill data. Each update removes the status through its controller
 * once the main character is dead. Subclasses must call the base methods to keep this behaviour.
 */
using UnityEngine;

/// <summary>
/// 玩家状态基类: 持续时间可由玩家技能数据(valueType)初始化, 玩家死亡时可移除
/// </summary>
public class BaseCharacterStatus : BaseStatusEffect
{
    [System.Serializable]
    public class StatusDuration
    {
        public float value;
        public SkillEffectType valueType;
    }

    public StatusDuration statusDuration = new StatusDuration();

    // 使用玩家技能数据初始化持续时间
    public bool externalDataInit = true;

    // 玩家死亡时移除
    public bool isDeadRemove = true;

    public override float Duration
    {
        // Replaces the base duration field, so the inspector duration is ignored for these
        // statuses.
        get { return statusDuration.value; }
    }

    public override void OnStatusStart()
    {
        if (externalDataInit && DataManager.GetInstance() && DataManager.GetInstance().playerInfo != null)
        {
            SkillObj.SkillEffectValeUnit unit = DataManager.GetInstance().playerInfo.GetSkillEffectUnit(statusDuration.valueType);
            if (unit != null)
            {
                // Only the duration is taken from the skill unit. When no unit exists, the
                // serialized value stays.
                statusDuration.value = unit.duration;
            }
        }
    }

    protected override void OnStatusUpdate()
    {
        MainCharacter character = MainCharacter.GetInstance();
        // Without a controller the status is not removed here and still ends by its timer.
        if (isDeadRemove && character != null && character.IsDead && controller != null)
        {
            controller.RemoveStatusEffect(this);
        }
    }
}
