/*
 * Holds the NGUI widgets of one daily task entry. The internal owner links it to its task data,
 * and it has no behaviour of its own.
 */
using UnityEngine;

/// <summary>
/// 骑士学院每日任务条目的界面部件
/// </summary>
public class DailyTaskControl : MonoBehaviour
{
    internal KnightInstituteController.DailyTask owner;

    public UIButton button;
    public UISprite titleSprite;
    public UILabel taskNameLabel;
    public UILabel taskSubNameLabel;
    public UILabel itemNumberLabel;
    public UILabel coinLabel;
    public UILabel experienceLabel;
    public UIWidget rewardDetail;
    public UISprite itemSprite;
    public UISprite bgItemSprite;
    public UILabel remainingCountLabel;
    public UIWidget lockStateMask;
    public UILabel lockStateLabel;
}
