/*
 * Shows an item's icon, name and description from any IResDataGetter, and hides itself on close.
 * The instance registers itself in Awake and then hides, so it must begin active in the scene for
 * GetInstance to return it.
 */
using UnityEngine;

/// <summary>
/// 奖励物品详情面板：图标、名字、描述
/// </summary>
public class EquipmentDetail : MonoBehaviour
{
    private static EquipmentDetail instance;

    public UISprite icon;
    public UILabel itemName;
    public UILabel desc;

    public static EquipmentDetail GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // The static is cleared only if it still points here, so a newer instance's registration
        // survives.
        if (instance == this)
        {
            instance = null;
        }
    }

    public void EnterCurrentPanel(IResDataGetter data)
    {
        icon.spriteName = data.GetIconName();
        itemName.text = data.GetName();
        desc.text = data.GetDescText();
        gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
