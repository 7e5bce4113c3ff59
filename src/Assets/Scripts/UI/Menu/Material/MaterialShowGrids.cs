/*
 * Manages the material slots of the upgrade screen as parallel arrays: icons show chosen
 * materials, shadows show greyed hints of what is required, and numbers holds one label per slot
 * shared by both. The live instance is registered in Awake and cleared on destroy only if it is
 * still the registered one, so destroying an older copy never unregisters a newer one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 升级界面的材料格子：已选材料的图标与数量，以及所需材料的灰色提示
/// </summary>
public class MaterialShowGrids : MonoBehaviour
{
    private static MaterialShowGrids instance;

    public UISprite[] icons;
    public UILabel[] numbers;
    public UISprite[] shadows;

    public static MaterialShowGrids GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ResetMaterialIcons()
    {
        // Indexes numbers with the same i as icons, so numbers needs at least as many entries as
        // icons.
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i].gameObject.SetActive(false);
            numbers[i].text = string.Empty;
        }
        ClearMaterialShadows();
    }

    /// <summary>
    /// 显示已选的材料
    /// </summary>
    public void SetFromItems(List<MaterialMsg> materials)
    {
        for (int i = 0; i < icons.Length; i++)
        {
            bool show = i < materials.Count;
            icons[i].gameObject.SetActive(show);
            icons[i].spriteName = show ? materials[i].iconStr : string.Empty;
            // A count of 1 leaves the label empty, so only stacks such as 3 show a number.
            numbers[i].text = show && materials[i].number > 1 ? materials[i].number.ToString() : string.Empty;
        }
    }

    /// <summary>
    /// 显示升阶所需的材料
    /// </summary>
    public void ShowMaterialIcons(List<MaterialItem> materials)
    {
        for (int i = 0; i < shadows.Length; i++)
        {
            bool show = i < materials.Count;
            shadows[i].gameObject.SetActive(show);
            shadows[i].spriteName = show ? materials[i].iconName : string.Empty;
            // Unlike SetFromItems, required counts are written even when they are 1, overwriting
            // the labels that the chosen-material icons share.
            numbers[i].text = show ? materials[i].number.ToString() : string.Empty;
        }
    }

    /// <summary>
    /// 显示升阶所需的装备
    /// </summary>
    public void ShowEquipmentIcons(List<BaseEquipmentItem> equipments)
    {
        for (int i = 0; i < shadows.Length; i++)
        {
            bool show = i < equipments.Count;
            shadows[i].gameObject.SetActive(show);
            // No number labels are touched here, so counts left by an earlier call stay visible.
            shadows[i].spriteName = show ? equipments[i].iconName : string.Empty;
        }
    }

    public void ClearMaterialShadows()
    {
        foreach (UISprite shadow in shadows)
        {
            shadow.gameObject.SetActive(false);
        }
    }
}
