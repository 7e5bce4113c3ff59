/*
 * Fills a UI card with one skill's icon, name and description. A given SkillObj is shown as is.
 * Without one, the first ID in randomSkills is looked up in PlayerEquipmentBag.attrSkillLib, and
 * every "*" in its description is replaced by a parameter formatted by the record's digit type. If
 * neither source is available, the card is hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using OvRes;


public class SkillDetail : MonoBehaviour {
    public UISprite spr_icon;
    public UILabel lab_name;
    public UILabel lab_desc;

    /// <summary>
    /// null, skill == null, then hide item card;
    /// not null, skill == null, show random skill;
    /// not null, skill != null, show fixed skill;
    /// </summary>
    public void SetSkill(SkillObj skillObj,List<uint> randomSkills=null,BaseEquipmentItem.GradeColor gradeColor=BaseEquipmentItem.GradeColor.Default)
    {
        if (skillObj == null)
        {
            // Only the first random ID is used, and it must exist in the library; otherwise the
            // card is hidden.
            if((randomSkills!=null)&&(randomSkills.Count>0) && PlayerEquipmentBag.attrSkillLib.ContainsKey((int)randomSkills[0]))
            {
                ResAttrSkillLib randomSkill;
                randomSkill = PlayerEquipmentBag.attrSkillLib[(int)randomSkills[0]];
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }
                spr_icon.spriteName = TdrHelper.ConvertTDRString(randomSkill.szIcon);
                lab_name.text = TdrHelper.ConvertTDRString(randomSkill.szName);
                string desc = TdrHelper.ConvertTDRString(randomSkill.szDesc);

                int para=GetRandomSkillPara(randomSkill,gradeColor);
                // A digit type other than these two leaves the description's "*" untouched.
                switch (randomSkill.chDigitalType)
                {
                    case (sbyte)ParaType.numerical_type:
                        string paraNum;
                        if (randomSkill.wType == 1)
                        {
                            // wType 1 scales by 1/1000, so 1500 displays as "1.5"; other types
                            // show the raw integer.
                            paraNum = ((float)para / 1000).ToString();
                        }
                        else
                        {
                            paraNum = para.ToString();
                        }
                        desc = desc.Replace("*", paraNum);
                        break;
                    case (sbyte)ParaType.percent_type:
                        // Percent values are stored in hundredths: 2550 displays as "25.5%".
                        string paraPer = ((float)para / 100).ToString() + "%";
                        desc = desc.Replace("*", paraPer);
                        break;
                }
                lab_desc.text = desc;
            }
            else
            {
                gameObject.SetActive(false);
            }
            return;
        }
        // Re-shows a card hidden by an earlier empty call.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        spr_icon.spriteName = skillObj.icon;
        lab_name.text = skillObj.name;
        lab_desc.text = skillObj.desc;
        DebugHelper.LogSkill("show skill icon : "+skillObj.icon);
    }

    private int GetRandomSkillPara(ResAttrSkillLib randomSkill,BaseEquipmentItem.GradeColor gradeColor)
    {
        return 0;
    }
}
