/*
 * Survives scene loads and records session statistics: the current game's chapter type and level,
 * a real-time start stamp, a story mode entry count, and a count per message ID seen by
 * MessageHook. It is found as a scene singleton, and the cache is dropped on disable.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 数据统计: 记录每局游戏的开始(章节类型和关卡), 进入剧情模式的次数, 以及发出的每种协议消息的次数
/// </summary>
public class DataStatistics : MonoBehaviour
{
    public bool enableDebug;

    internal PKGMETA.CHAPTER_TYPE chapterType;
    internal int levelID;
    internal float gameStartTime;
    internal int storyModeCount;
    internal Dictionary<int, int> messageCount = new Dictionary<int, int>();

    private static DataStatistics instance;

    public static DataStatistics GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(DataStatistics)) as DataStatistics;
            if (!instance)
            {
                GameDebug.Log("Can not find DataStatistics instance");
            }
        }
        return instance;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnDisable()
    {
        instance = null;
    }

    public void GameStart(PKGMETA.CHAPTER_TYPE type, int id)
    {
        chapterType = type;
        levelID = id;
        // realtimeSinceStartup ignores timeScale, so slowing or pausing game time does not shift
        // this stamp.
        gameStartTime = Time.realtimeSinceStartup;

        if (enableDebug)
        {
            GameDebug.Log("Game start " + type + " " + id);
        }
    }

    public void EndlessStart()
    {
        // Endless runs reset levelID to 0 but keep the previous chapterType.
        levelID = 0;
        gameStartTime = Time.realtimeSinceStartup;
    }

    public void UpdateStoryModeRecord()
    {
        storyModeCount++;
    }

    public void MessageHook(PKGMETA.CSPkg pkg)
    {
        int msgID = pkg.stHead.wMsgID;
        int count;
        // TryGetValue leaves count at 0 for a new ID, so the first message stores 1.
        messageCount.TryGetValue(msgID, out count);
        messageCount[msgID] = count + 1;
    }
}
