/*
 * Holds the level mode, copied from DataManager when the component wakes, and the level that a
 * LevelController has registered. GetInstance finds the manager in the scene on demand.
 */
using UnityEngine;

/// <summary>
/// 关卡管理器: 当前关卡模式以及当前正在进行的关卡
/// </summary>
public class LevelManager : MonoBehaviour
{
    public enum LevelMode
    {
        Normal,
        Common,
        Endless,
        StoryMode,
        Tutorial,
        DailyTask,
        Challenge,
        PVPMode,
        Rush,
    }

    public LevelMode mode;

    // 当前关卡, 由关卡自己注册
    internal LevelController currentLevel;

    private static LevelManager instance;

    public static LevelManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(LevelManager)) as LevelManager;
            if (!instance)
            {
                GameDebug.Log("Can not find LevelManager instance");
            }
        }
        return instance;
    }

    void Awake()
    {
        if (DataManager.GetInstance())
        {
            mode = DataManager.GetInstance().currentLevelMode;
        }
    }

    void OnDisable()
    {
        // Clearing the cache on disable makes the next GetInstance search the scene again instead
        // of keeping a disabled manager.
        instance = null;
    }
}
