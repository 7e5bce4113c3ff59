/*
 * Provides a scene-wide lookup for enemy data. When useExternalData is on, it maps GPE types to
 * configured damage. It also maps enemy IDs to boss icon names, falling back to the enum name.
 */
using UnityEngine;

/// <summary>
/// 敌人管理器: 当前关卡编号, BOSS头像, 以及外部配置的机关(GPE)伤害数据
/// </summary>
public class EnemyManager : MonoBehaviour
{
    [System.Serializable]
    public class BossIcon
    {
        public BaseEnemy.EnemyID enemyID;
        public string iconName;
    }

    [System.Serializable]
    public class GpeData
    {
        public GpeType gpeType;
        public int damage;
    }

    public int currentLevel;

    // 使用外部配置的机关伤害数据
    public bool useExternalData;

    public BossIcon[] bossIcons;
    public GpeData[] gpeDatas;

    private static EnemyManager instance;

    public static EnemyManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(EnemyManager)) as EnemyManager;
            if (!instance)
            {
                GameDebug.Log("Can not find EnemyManager instance");
            }
        }
        return instance;
    }

    void OnDisable()
    {
        instance = null;
    }

    /// <summary>
    /// 机关的伤害值, 0表示没有外部数据, 使用机关自身的配置
    /// </summary>
    public int InitData(GpeType gpeType)
    {
        // 0 also means "no data", so callers cannot tell a configured damage of 0 from a missing
        // entry.
        if (!useExternalData || gpeDatas == null)
            return 0;

        // If a type appears twice, the first matching entry wins.
        foreach (GpeData data in gpeDatas)
        {
            if (data.gpeType == gpeType)
                return data.damage;
        }
        return 0;
    }

    public string GetBossIconName(int enemyID)
    {
        if (bossIcons != null)
        {
            foreach (BossIcon icon in bossIcons)
            {
                if ((int)icon.enemyID == enemyID)
                    return icon.iconName;
            }
        }
        // An ID missing from bossIcons returns the EnemyID member name, or the number as text if
        // no member has that value.
        return ((BaseEnemy.EnemyID)enemyID).ToString();
    }
}
