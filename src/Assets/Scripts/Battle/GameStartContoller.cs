using System.Collections;
using UnityEngine;

/// <summary>
/// 战斗开始控制器: 战斗场景的入口, 持有战斗信息界面; 场景的物体都开始后通知战斗开始 (出战道具在此时使用)
/// </summary>
public class GameStartContoller : BaseSingleton<GameStartContoller>
{
    public InfoGUI infoGUI;

    IEnumerator Start()
    {
        yield return null;
        GlobalEvent.DispatchStartGame();
    }
}
