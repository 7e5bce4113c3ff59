/*
 * Shows an ItemJumpInfo's description and, when clicked, passes that info's ID to ItemJumpHelper;
 * assigning the property is what updates the label.
 */
using UnityEngine;

/// <summary>
/// 物品获取途径：显示途径说明，点击跳转
/// </summary>
public class JumpDetailView : MonoBehaviour
{
    public UILabel desc;

    private ItemJumpInfo itemJumpInfo;

    public ItemJumpInfo ItemJumpInfo
    {
        get { return itemJumpInfo; }
        set
        {
            itemJumpInfo = value;
            desc.text = value.Desc;
        }
    }

    void OnClick()
    {
        ItemJumpHelper.Instance.Jump(itemJumpInfo.ID);
    }
}
