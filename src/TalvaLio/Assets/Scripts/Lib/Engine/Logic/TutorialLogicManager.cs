/// <summary>
/// 教学步骤编号（与玩家已完成教学记录doneTutorialItemIDs对应）
/// </summary>
public static class TutorialLogicManager
{
    public enum TutorialItem
    {
        RESET_MAP = 34,     // 开场动画
    }
}
