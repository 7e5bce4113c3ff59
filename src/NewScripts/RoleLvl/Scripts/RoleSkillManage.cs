/*
 * Shows the current role's skill icons and a description popup that stays open while an icon is
 * held. Start finds the four icons named Skill01 to Skill04 and assigns sprites from the list
 * picked by role id. Each icon gets pointer-down and pointer-up handlers that show and hide the
 * popup. The icon at position i uses the skill pair at index i + 2 of the role's Skills string,
 * through RoleLvlManager, both for its colour and its description.
 */
using UnityEngine;
using UnityEngine.UI;
using gamedef;
using System.Collections.Generic;

namespace UIRole
{
    public class RoleSkillManage : MonoBehaviour
    {
        /// <summary>
        /// One sprite list per role id; each list needs at least four sprites, because SetSkillIcon
        /// reads the first four.
        /// </summary>
        public List<Sprite> tdSkill;
        public List<Sprite> xqSkill;
        public List<Sprite> tsxlSkill;
        public List<Sprite> yssSkill;
        public List<Sprite> jwySkill;

        public GameObject des;
        Text skillDes;
        Text skillPro;
        Text lvl;
        Text isOn;
        Text skillName;
        /// <summary>
        /// Filled in Start, so ShowSkillIcon and UpdateDes rely on Start having run.
        /// </summary>
        GameObject[] skill = new GameObject[4];

        void Awake()
        {
            // The popup starts hidden and appears only while an icon is held.
            des.SetActive(false);
        }

        void Start()
        {
            skillName = UITools.RecursiveSearch(des.transform, "Text_SkillName").GetComponent<Text>();
            skillDes = UITools.RecursiveSearch(des.transform, "Text_SkillDes").GetComponent<Text>();
            skillPro = UITools.RecursiveSearch(des.transform, "Text_SkillPro").GetComponent<Text>();
            lvl = UITools.RecursiveSearch(des.transform, "Text_SkillLevel").GetComponent<Text>();
            isOn = UITools.RecursiveSearch(des.transform, "Text_IsOn").GetComponent<Text>();
            for (int i = 0; i < skill.Length; i++)
            {
                skill[i] = UITools.RecursiveSearch(transform, "Skill0" + (i + 1)).gameObject; ;
            }

            ShowSkillIcon();
        }

        public void ShowSkillIcon()
        {

            int roleId = RoleLvlManager.Instance.GetRoleId();
            // Role ids outside these five cases leave the icons unchanged.
            switch (roleId)
            {
                case 1005: SetSkillIcon(tdSkill); break;
                case 1004: SetSkillIcon(xqSkill); break;
                case 1003: SetSkillIcon(tsxlSkill); break;
                case 1002: SetSkillIcon(yssSkill); break;
                case 1001: SetSkillIcon(jwySkill); break;
            }
        }

        void SetSkillIcon(List<Sprite> list)
        {
            for (int i = 0; i < skill.Length; i++)
            {
                skill[i].GetComponent<Image>().sprite = list[i];
                // The handlers are assigned, not added, so repeated calls on role switches keep
                // one handler per icon.
                ShowAndCloseDes(skill[i]);
            }
        }

        void ShowAndCloseDes(GameObject go)
        {
            UIEventListenerForUGUI.Get(go).onDown = (p) =>
            {
                des.SetActive(true);
                // Places the popup 1.5 world units above the pressed icon.
                des.transform.position = p.transform.position + new Vector3(0, 1.5f, 0);
                UpdateDes(go);
            };
            UIEventListenerForUGUI.Get(go).onUp = (p) =>
            {
                des.SetActive(false);
            };
        }
        /// <summary>
        /// For an unowned role, every child icon is blacked out. For an owned role, each icon is
        /// white when its skill level is above 0 and black otherwise, with child i mapped to skill
        /// pair i + 2.
        /// </summary>
        public void SetSkillIconColor()
        {
            int roleId = RoleLvlManager.Instance.GetRoleId();
            int id;
            bool hasActor = BaseSingleton<SaveDataManager>.Instance.HasPlayerActor((uint)roleId);
            if (!hasActor)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).GetComponent<Image>().color = Color.black;
                }
            }
            else
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    int skillLevel = RoleLvlManager.Instance.GetSkillLevel(i + 2, out id);
                    if (skillLevel > 0)
                    {
                        transform.GetChild(i).GetComponent<Image>().color = Color.white;
                    }
                    else
                    {
                        transform.GetChild(i).GetComponent<Image>().color = Color.black;
                    }
                }
            }

        }


        /// <summary>
        /// Finds the pressed icon by name to get its pair index (i + 2); if no name matches, the
        /// index stays 0.
        /// </summary>
        private void UpdateDes(GameObject go)
        {
            int index = 0;
            int roleId = RoleLvlManager.Instance.GetRoleId();
            bool hasActor = BaseSingleton<SaveDataManager>.Instance.HasPlayerActor((uint)roleId);
            for (int i = 0; i < transform.childCount; i++)
            {
                if (skill[i].gameObject.name == go.name)
                {
                    index = i + 2;
                }
            }
            int Id;
            int skillLevel = RoleLvlManager.Instance.GetSkillLevel(index, out Id);
            SkillDefine skillDefine = SkillConfigHelper.Instance.Get((uint)Id);
            if (skillDefine != null)
            {
                int skillLvlId = RoleLvlManager.Instance.GetSkillLvlId(index);
                SkillLevelDefine skillLvlDefine = SkillLevelConfigHelper.Instance.Get(skillLvlId);
                skillName.text = skillDefine.Name;
                skillDes.text = skillDefine.Des;
                if (skillLvlDefine != null)
                {
                    // The shown value is the sum of the attack, crit, max-HP and property bonuses.
                    // When the cooling-time and start-item fields are non-empty, the number after
                    // '/' in each is added too; for example, "x/5" adds 5.
                    float SkillProperty = 0;

                    SkillProperty += skillLvlDefine.AddAtkValue;
                    SkillProperty += skillLvlDefine.AddCriValue;
                    SkillProperty += skillLvlDefine.AddHpMaxValue;
                    SkillProperty += skillLvlDefine.Property;
                    if (skillLvlDefine.AddPropCoolingTime != string.Empty)
                    {
                        string[] PropCoolingTime = skillLvlDefine.AddPropCoolingTime.Split('/');
                        SkillProperty += float.Parse(PropCoolingTime[1]);
                    }
                    if (skillLvlDefine.StartItem != string.Empty)
                    {
                        string[] StartItem = skillLvlDefine.StartItem.Split('/');
                        SkillProperty += float.Parse(StartItem[1]);
                    }
                    skillPro.text = SkillProperty.ToString();
                }
                // An unowned role always gets the not-activated label with no level. An owned role
                // shows its level only when that level is above 0.
                if (hasActor)
                {
                    if (skillLevel > 0)
                    {
                        lvl.gameObject.SetActive(true);
                        lvl.text = skillLevel.ToString();
                        isOn.text = "已激活";
                    }
                    else
                    {
                        lvl.gameObject.SetActive(false);
                        isOn.text = "未激活";
                    }
                }
                else
                {
                    lvl.gameObject.SetActive(false);
                    isOn.text = "未激活";
                }

            }//if语句完
        }
    }
}
