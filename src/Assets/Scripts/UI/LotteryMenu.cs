using UnityEngine;

/// <summary>
/// 抽奖菜单
/// </summary>
public class LotteryMenu : MonoBehaviour
{
    /// <summary>
    /// 抽奖花费的货币
    /// </summary>
    public enum BuyType
    {
        Gold = 0,
        Diamond = 1,
    }
}
