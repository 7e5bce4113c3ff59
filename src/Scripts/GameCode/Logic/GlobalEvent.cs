/*
 * Holds the game's static events, each paired with a Dispatch method that raises it only when at
 * least one handler is subscribed, so senders need no null check. Subscribers add and remove
 * handlers on the events directly, as GameMain does for GameStarType in OnEnable and OnDisable,
 * and senders call the matching Dispatch method with the payload. Handlers run synchronously in
 * subscription order on the caller's thread, and an exception in one skips the rest.
 */
using UnityEngine;
using System;
using LitJson;
using gamedef;


/// <summary>
/// Has only static members, so a handler stays attached until it is removed; an object that
/// subscribes must unsubscribe before it is destroyed or it keeps being called.
/// </summary>
public class GlobalEvent
{
    #region LoadLevelProgress

    /// <summary>
    /// 调试UI显示信息
    /// </summary>
    public static event Action<string> CallUIDebugInfomation;
    /// <summary>
    /// With no subscribers this does nothing, so it can be called before any debug UI exists.
    /// </summary>
    public static void DispatchCallUIDebugInfomation(string msg)
    {
        if(CallUIDebugInfomation != null)
        {
            CallUIDebugInfomation(msg);
        }
    }
    #endregion

    /// <summary>
    /// 加载资源并显示信息
    /// </summary>
    public static event Action<string,float> ResProgress;
    /// <summary>
    /// The message and progress are passed through unchanged; no range is enforced on progress
    /// here.
    /// </summary>
    public static void DispatchResProgress(string msg,float progress)
    {
        if(ResProgress != null)
        {
            ResProgress(msg, progress);
        }
    }

    /// <summary>
    /// 显示满血怪血条面板
    /// </summary>
    public static event Action<Transform> ShowEnemySlider;
    public static void DispatchShowEnemySlider(Transform t)
    {
        if(ShowEnemySlider != null)
        {
            ShowEnemySlider(t);
        }
    }

    /// <summary>
    /// 当前关闭的UI界面名
    /// </summary>
    public static event Action<string> CloseUI;
    public static void DispatchCloseUI(string currentUIName)
    {
        if (CloseUI != null)
        {
            CloseUI(currentUIName);
        }
    }

    /// <summary>
    /// 当前打开的UI界面名
    /// </summary>
    public static event Action<string> OpenUI;
    /// <summary>
    /// Handlers receive only the screen name string and must compare it themselves.
    /// </summary>
    public static void DispatchOpenUI(string currentUIName)
    {
        if(OpenUI != null)
        {
            OpenUI(currentUIName);
        }
    }

    /// <summary>
    /// 更新玩家信息界面事件
    /// </summary>
    public static event Action UpdatePlayerInfoUI;
    public static void DispatchUpdatePlayerInfoUI()
    {
        if(UpdatePlayerInfoUI != null)
        {
            UpdatePlayerInfoUI();
        }
    }

    /// <summary>
    /// 主城商店购买后刷新事件
    /// </summary>
    public static event Action<int> MainTownCurrent;
    public static void DispatchMainTownCurrent(int id)
    {
        if(MainTownCurrent != null)
        {
            MainTownCurrent(id);
        }
    }

    public static event Action<string> UsedPropOver;
    public static void DispatchUsedPropOver(string itemName)
    {
        if(UsedPropOver != null)
        {
            UsedPropOver(itemName);
        }
    }

    /// <summary>
    /// 购买成功事件
    /// </summary>
    public static event Action BuySuccess;
    public static void DispatchBuySuccess()
    {
        if(BuySuccess != null)
        {
            BuySuccess();
        }
    }

    /// <summary>
    /// 开始游戏事件
    /// </summary>
    public static event Action StartGame;
    public static void DispatchStartGame()
    {
        if(StartGame != null)
        {
            StartGame();
        }
    }

    public static event Action<int> ShowCurrentTask;
    public static void DispatchShowCurrentTask(int taskTpye)
    {
        if (ShowCurrentTask != null)
        {
            ShowCurrentTask(taskTpye);
        }
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public static event Action<LevelType, GameResult> GameOver;
    /// <summary>
    /// result defaults to GameResult.Win, so callers that omit it report a win.
    /// </summary>
    public static void DispatchGameOver(LevelType type, GameResult result = GameResult.Win)
    {
        if(GameOver != null)
        {
            GameOver(type,result);
        }
    }

    /// <summary>
    /// 开始选择关卡类型
    /// </summary>
    public static event Action<LevelType> GameStarType;
    /// <summary>
    /// GameMain subscribes here and stops the music for any level type.
    /// </summary>
    public static void DispatchGameStarType(LevelType type)
    {
        if(GameStarType != null)
        {
            GameStarType(type);
        }
    }

    /// <summary>
    /// 新手引导类型
    /// </summary>
    public static event Action<NewGuideTrigger.NewGuideType> NewGuideCallback;
    public static void DispatchNewGuideCallback(NewGuideTrigger.NewGuideType type)
    {
        if(NewGuideCallback != null)
        {
            NewGuideCallback(type);
        }
    }

    /// <summary>
    /// 英雄死亡
    /// </summary>
    public static event Action DeadEvent;
    public static void DispatchDeadEvent()
    {
        if(DeadEvent != null)
        {
            DeadEvent();
        }
    }

    /// <summary>
    /// 英雄复活
    /// </summary>
    public static event Action ReviveEvent;
    public static void DispatchReviveEvent()
    {
        if(ReviveEvent != null)
        {
            ReviveEvent();
        }
    }
}
