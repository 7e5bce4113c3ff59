/*
 * Scene singleton that works with CharacterStatusManager to apply and query player statuses.
 * AddShootSkillStatus adds every status in shootSkillObj.characterStatuses with refresh on, so
 * repeated shots restart an existing status instead of stacking copies. ContainsSkillStatus
 * searches both name lists of a skill object. HasStatus checks the player's controller.
 */
using UnityEngine;

/// <summary>
/// 玩家技能管理器: 技能附带的状态, 射击时给玩家添加射击技能的状态, 查询玩家身上的状态
/// </summary>
public class CharacterSkillManager : MonoBehaviour
{
    [System.Serializable]
    public class SkillStatusObj
    {
        // 添加到玩家身上的状态
        public string[] characterStatuses;
        // 对命中的敌人添加的状态
        public string[] enemyStatuses;
    }

    public SkillStatusObj shootSkillObj;

    private static CharacterSkillManager instance;

    public static CharacterSkillManager GetInstance()
    {
        // Searches the scene only while the cached reference is missing or destroyed. If none
        // exists, it logs and returns null.
        if (!instance)
        {
            instance = FindObjectOfType(typeof(CharacterSkillManager)) as CharacterSkillManager;
            if (!instance)
            {
                GameDebug.Log("Can not find CharacterSkillManager instance");
            }
        }
        return instance;
    }

    void OnDisable()
    {
        // Clearing the cache makes the next call search the scene again.
        instance = null;
    }

    public bool ContainsSkillStatus(string statusName, SkillStatusObj skillObj)
    {
        if (skillObj == null)
            return false;

        // A null name array counts as empty, so it never matches.
        return System.Array.IndexOf(skillObj.enemyStatuses ?? new string[0], statusName) >= 0
            || System.Array.IndexOf(skillObj.characterStatuses ?? new string[0], statusName) >= 0;
    }

    public void AddShootSkillStatus()
    {
        CharacterStatusManager manager = CharacterStatusManager.GetInstance();
        if (manager == null || shootSkillObj == null || shootSkillObj.characterStatuses == null)
            return;

        foreach (string statusName in shootSkillObj.characterStatuses)
        {
            // No initialization callback is passed, so each status keeps its prefab values.
            manager.AddStatusEffectToTarget(statusName, null, true);
        }
    }

    public bool HasStatus(string statusName)
    {
        CharacterStatusManager manager = CharacterStatusManager.GetInstance();
        // Matches GameObject names, which StatusEffectController sets to the prefab name.
        return manager != null && manager.statusController.FindStatusEffect(statusName) != null;
    }
}
