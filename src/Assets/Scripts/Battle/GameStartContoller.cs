using UnityEngine;

/// <summary>
/// 战斗开始控制器: 战斗场景的入口, 持有战斗信息界面
/// </summary>
public class GameStartContoller : BaseSingleton<GameStartContoller>
{
    public InfoGUI infoGUI;
}
