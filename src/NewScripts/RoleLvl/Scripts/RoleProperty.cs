/*
 * Fills the role-property panel for the role that RoleLvlManager reports as current: name,
 * description, level, two skill bonus percentages, a combat score, and HP, attack and defense
 * values with sliders. Each slider's maximum comes from the role's max-level record, so a bar
 * shows progress toward max level. Every ShowProperty call recomputes all values from
 * configuration; the panel keeps no role state of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using gamedef;

namespace UIRole
{
    public class RoleProperty : MonoBehaviour
    {
        /// <summary>
        /// For each stat, the lowercase field holds the text label and the uppercase field holds
        /// the slider.
        /// </summary>
        GameObject roleName;
        GameObject lvl;
        GameObject gold;
        GameObject goal;
        GameObject fight;
        GameObject hp;
        GameObject HP;
        GameObject atk;
        GameObject ATK;
        GameObject def;
        GameObject DEF;

        GameObject des;


        void Awake()
        {
            roleName = UITools.RecursiveSearch(transform, "Text_RoleName").gameObject;
            lvl = UITools.RecursiveSearch(transform, "Text_Level").gameObject;

            goal = UITools.RecursiveSearch(transform, "Text_GoalAddition").gameObject;
            gold = UITools.RecursiveSearch(transform, "Text_GoldAddition").gameObject;
            fight = UITools.RecursiveSearch(transform, "Text_Fighting").gameObject;

            hp = UITools.RecursiveSearch(transform, "Text_CurrentHP").gameObject;
            HP = UITools.RecursiveSearch(transform, "Slider_HP").gameObject;

            atk = UITools.RecursiveSearch(transform, "Text_AttackForce").gameObject;
            ATK = UITools.RecursiveSearch(transform, "Slider_AttackForce").gameObject;

            def = UITools.RecursiveSearch(transform, "Text_Defense").gameObject;
            DEF = UITools.RecursiveSearch(transform, "Slider_Defense").gameObject;

            des = UITools.RecursiveSearch(transform, "Text_RoleDescribe").gameObject;
        }

        void Start()
        {
            ShowProperty();
        }
        /// <summary>
        /// Combat score is (Hp/10 + Atk*10 + Def*5) * 10, with each stat cast to int first. Hp uses
        /// integer division, so Hp 1005, Atk 50, Def 20 gives (100 + 500 + 100) * 10 = 7000.
        /// </summary>
        public int GetFight()
        {
            int roleId = RoleLvlManager.Instance.GetRoleId();
            int roleLvlId = RoleLvlManager.Instance.GetRoleLvlID(roleId);
            RoleLevelDefine levelDefine = RoleLevelConfigHelper.Instance.Get(roleLvlId.ToString());
            int Hp = (int)levelDefine.Hp / 10;
            int Atk = (int)levelDefine.Atk * 10;
            int Def = (int)levelDefine.Def * 5;
            int fightCount = (Hp + Atk + Def) * 10;
            return fightCount;
        }


        public void ShowProperty()
        {
            int roleId = RoleLvlManager.Instance.GetRoleId();
            int roleLvlId = RoleLvlManager.Instance.GetRoleLvlID(roleId);
            int roleMaxLvlId = RoleLvlManager.Instance.GetMaxLevelId();
            ActorDefine actorDefine = ActorConfigHelper.Instance.Get((uint)roleId);
            RoleLevelDefine levelDefine = RoleLevelConfigHelper.Instance.Get(roleLvlId.ToString());
            RoleLevelDefine maxLevelDefine = RoleLevelConfigHelper.Instance.Get(roleMaxLvlId.ToString());
            // Skill pairs 0 and 1 feed the two percentage labels; Property is scaled by 100, so
            // 0.15 shows as 15%.
            int skillId = RoleLvlManager.Instance.GetSkillLvlId(0);
            int skillId2 = RoleLvlManager.Instance.GetSkillLvlId(1);
            SkillLevelDefine skillDefine = SkillLevelConfigHelper.Instance.Get(skillId); ;
            SkillLevelDefine skillDefine2 = SkillLevelConfigHelper.Instance.Get(skillId2); ;
            roleName.GetComponent<Text>().text = levelDefine.Name;
            des.GetComponent<Text>().text = actorDefine.Des;
            lvl.GetComponent<Text>().text = levelDefine.Level.ToString();
            goal.GetComponent<Text>().text = skillDefine.Property * 100 + "%";
            gold.GetComponent<Text>().text = skillDefine2.Property * 100 + "%";
            fight.GetComponent<Text>().text = GetFight().ToString();

            hp.GetComponent<Text>().text = ((int)levelDefine.Hp).ToString();
            // maxValue is set before value so the new value is not clamped to the previous role's
            // maximum.
            HP.GetComponent<Slider>().maxValue = maxLevelDefine.Hp;
            HP.GetComponent<Slider>().value = levelDefine.Hp;

            atk.GetComponent<Text>().text = ((int)levelDefine.Atk).ToString();
            ATK.GetComponent<Slider>().maxValue = maxLevelDefine.Atk;
            ATK.GetComponent<Slider>().value = (int)levelDefine.Atk;

            def.GetComponent<Text>().text = ((int)levelDefine.Def).ToString();
            DEF.GetComponent<Slider>().maxValue = maxLevelDefine.Def;
            DEF.GetComponent<Slider>().value = (int)levelDefine.Def;
        }
    }
}
