/*
 * Setting ChestID stores it and sets the sprite to the icon name of that resource item from the
 * data manager.
 */
using UnityEngine;

/// <summary>
/// 活动奖励宝箱图标
/// </summary>
public class ActivityRewardIcon : MonoBehaviour
{
    public UISprite icon;

    private int chestID;

    public int ChestID
    {
        get { return chestID; }
        set
        {
            chestID = value;
            icon.spriteName = DataManager.GetInstance().resContainer.GetResItem(value).IconName();
        }
    }
}
