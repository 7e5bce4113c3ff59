using UnityEngine;

/// <summary>
/// 背包格子：显示一件装备或一种材料，以及选中、出售选中的状态
/// </summary>
public class BagMenuItemNew : MonoBehaviour
{
    public UISprite icon;
    public UILabel levelOrNumber;
    public GameObject selectFlag;
    public GameObject sellFlag;
    public GameObject sellSelectFlag;

    private Growth.Equipment _equipment;
    private Growth.MaterialItem _material;

    public bool isSelect
    {
        set { selectFlag.SetActive(value); }
    }

    public bool isSellMode
    {
        set { sellFlag.SetActive(value); }
    }

    public bool isSellSelect
    {
        set { sellSelectFlag.SetActive(value); }
    }

    public Growth.Equipment equipment
    {
        get { return _equipment; }
        set
        {
            _equipment = value;
            _material = null;
            icon.spriteName = value.iconSpriteName;
            levelOrNumber.text = value.CurrentLevel.ToString();
        }
    }

    public Growth.MaterialItem material
    {
        get { return _material; }
        set
        {
            _material = value;
            _equipment = null;
            icon.spriteName = value.iconSpriteName;
            levelOrNumber.text = value.number.ToString();
        }
    }
}
