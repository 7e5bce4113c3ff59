/*
 * Holds one reward icon's NGUI widgets plus, internally, the reward and data getter it shows.
 */
using UnityEngine;

/// <summary>
/// 奖励图标：图标按钮、数量，以及它代表的奖励数据
/// </summary>
public class IconItem : MonoBehaviour
{
    public UIButton iconButton;
    public UISprite icon;
    public UILabel iconNumber;

    internal StoryModeController.Reward owner;
    internal IResDataGetter dataPointer;
}
