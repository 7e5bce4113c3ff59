using OvRes;

/// <summary>
/// Task data shared by the daily, achievement and liveness lists; the task menus read it to choose
/// buttons, progress and rewards.
/// </summary>
public class TaskObj
{
    // 主类别
    public PKGMETA.TASK_TYPE type;
    // 任务 id
    public uint id;
    // 成就子类型
    public AchieveTaskType taskType;
    // UI 每日任务跳转类型
    public PKGMETA.TASK_FORWARD_TYPE forwardType;
    // 名字
    public string name;
    // 任务描述
    public string descripe;
    // 任务奖励描述
    public string[] rewardDes;
    public TaskPara[] paraments;
	// 图标
    public string icon;
    // 任务领取宝箱
    public uint[] ChestIdList;
    // 领取数量
    public uint dwChestNum;
    // 最终完成度
    public uint maxProgress;
    // 当前完成度
    public uint curProgress;
    // 完成类型
    public int completType;
    // 活力值
    public int livelessNum;
    // 菜单标识
    public string menuName;
    // VIP奖励
	public bool isVipReward;
    
    /// <summary>
    /// A maxProgress of zero counts as achieved at once, since curProgress is unsigned. For
    /// example, 3 of 5 is not achieved, while 5 of 5 and 6 of 5 are.
    /// </summary>
    public bool IsAchieve()
    {
        return curProgress >= maxProgress;
    }

    // 是否已经领取了奖励
    public bool hasGetReward;

    // 是不是需要通知
    public bool needNotify;
}
