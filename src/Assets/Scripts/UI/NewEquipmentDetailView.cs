/*
 * Fills an equipment detail panel when Equipment is assigned: icon, name, levels, main property,
 * skill lines and jump entries. The button state depends on whether the bag holds the item and
 * whether that item is current. The select button then passes the last assigned equipment to the
 * bag manager.
 */
using System.Collections.Generic;
using UnityEngine;
using Growth;

public class NewEquipmentDetailView : MonoBehaviour
{
    private Equipment equipment;
    public GameObject equipBtn;
    public GameObject equipedTips;
    public UISprite icon;
    public UILabel equipmentName;
    public UILabel grade;
    public UILabel staticGrade;
    public UILabel propertyName;
    public UILabel propertyValue;
    public UIGrid skillGrid;
    public List<UILabel> skills;
    public UIGrid jumpGrid;
    public List<JumpDetailView> jumps;
    public Equipment Equipment
    {
        set
        {
            this.equipment = value;
            // In the bag and current shows the equipped tip, in the bag but not current shows the
            // equip button, and outside the bag shows neither.
            if (PlayerBagManager.GetInstance().Contains(value))
            {
                if(value.isCurrent)
                {
                    equipBtn.SetActive(false);
                    equipedTips.SetActive(true);
                }
                else
                {
                    equipBtn.SetActive(true);
                    equipedTips.SetActive(false);
                }
            }
            else
            {
                equipBtn.SetActive(false);
                equipedTips.SetActive(false);
            }
            this.icon.spriteName = value.iconSpriteName;
            this.equipmentName.text = value.name;
            grade.text = value.CurrentLevel.ToString();
            this.staticGrade.text = value.staticGrade.ToString();
            this.propertyName.text = value.PropertyName;
            this.propertyValue.text = value.PropertyValue.ToString();
            int i = 0;
            // Fills labels up to the shorter of the two lists; the leftover labels are hidden by
            // the next loop.
            for (; i < skills.Count && i < value.skills.Count; i++)
            {
                skills[i].gameObject.SetActive(true);
                skills[i].text = value.skills[i].name + ":";
                if(value.skills[i].valueType == EquipmentSkillObj.ValueType.Scale)
                {
                    // Scale values print as percentages, so 0.15 becomes 15%.
                    skills[i].text += value.skills[i].SkillValue * 100f + "%";
                }
                else
                {
                    skills[i].text += value.skills[i].SkillValue;
                }
            }
            for (; i < skills.Count; i ++)
            {
                skills[i].gameObject.SetActive(false);
            }
            // Repositioned after the activation changes so that hidden rows leave no gaps.
            skillGrid.Reposition();

            i = 0;
            List<ItemJumpInfo> listInfo = ItemJumpHelper.Instance.Init(value.JumpInfo);
            for(; i < jumps.Count && i < listInfo.Count; i++)
            {
                jumps[i].gameObject.SetActive(true);
                jumps[i].ItemJumpInfo = listInfo[i];
            }
            for(; i < jumps.Count; i++)
            {
                jumps[i].gameObject.SetActive(false);
            }
            jumpGrid.Reposition();
        }
    }

    /// <summary>
    /// Uses the field set by the Equipment property, so that property must be assigned first.
    /// </summary>
    public void OnClickSelectBtn()
    {
        PlayerBagManager.GetInstance().SelectEquipment(equipment);
    }
}
