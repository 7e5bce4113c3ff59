/*
 * Holds serializable icon slots for weapon, mount, ornament and pet. Each slot's setter clears its
 * sprite and label when given null. Equipment shows "+level" only when the level is above 0 (3
 * gives "+3", 0 gives nothing), and a pet shows "level/max", e.g. "4/10".
 */
using System;
using UnityEngine;

public class EquipmentIcons : MonoBehaviour
{
    [Serializable]
    public class EquipmentItem
    {
        public UISprite icon;
        public UILabel grade;

        public Growth.Equipment Equipment
        {
            set
            {
                if (value == null)
                {
                    icon.spriteName = string.Empty;
                    grade.text = string.Empty;
                }
                else
                {
                    icon.spriteName = value.iconSpriteName;
                    if (value.CurrentLevel > 0)
                        grade.text = "+" + value.CurrentLevel;
                    else
                        grade.text = string.Empty;
                }
            }
        }
    }

    [Serializable]
    public class Pet
    {
        public UISprite icon;
        public UILabel grade;

        public PetItem PetItem
        {
            set
            {
                if (value == null)
                {
                    icon.spriteName = string.Empty;
                    grade.text = string.Empty;
                }
                else
                {
                    icon.spriteName = value.iconName;
                    grade.text = value.Level + "/" + value.maxLevel;
                }
            }
        }
    }

    public EquipmentItem weapon;
    public EquipmentItem mount;
    public EquipmentItem ornament;
    public Pet pet;
}
