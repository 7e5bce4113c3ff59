/*
 * Specializes Equipment for weapons: it supplies readers for the weapon base row and the per-level
 * growth row, exposes attack as the displayed property, and records the weapon type read from the
 * base row. Instances come from GetWeapon, which logs any exception and returns null, or from
 * GetWeaponByLevelID, which first resolves the weapon ID, level and experience from a level row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Growth
{
    public class Weapon : Equipment
    {
        /// <summary>
        /// Filled only inside ReadBaseData; until that runs, Type reads WeaponType.none.
        /// </summary>
        private int weaponType;

        /// <summary>
        /// Private, so instances come from the static factories; the base constructor receives
        /// EquipmentType.Weapon.
        /// </summary>
        private Weapon(int seq, int ID, int level, int exp, int skillNumber, uint[] skills)
            : base(seq, ID, level, exp, EquipmentType.Weapon, skillNumber, skills)
        {
        }

        public WeaponType Type { get { return (WeaponType)weaponType; } }

        public UISoundManager.WeaponType UISoundWeaponType { get { return (UISoundManager.WeaponType)weaponType; } }

        public int attack { get { return _attack; } }

        /// <summary>
        /// Label shown next to PropertyValue, which reports attack.
        /// </summary>
        public override string PropertyName { get { return "攻击"; } }
        public override int PropertyValue { get { return attack; } }

        public enum WeaponType
        {
            none = 0,
            Sword = 1,
            Spear = 2,
            Rod = 3
        }

        // constructors
        public static Weapon GetWeapon(int seq, int ID, int level, int exp, int skillNumber, uint[] skills)
        {
            // Exceptions from reading rows are logged and turned into null, so callers must check
            // the result.
            try
            {
                return new Weapon(seq, ID, level, exp, skillNumber, skills);
            }
            catch (Exception ex)
            {
                GameDebug.LogException(ex);
                return null;
            }
        }
        public static Weapon GetWeaponByLevelID(int seq, int levelID, int skillNumber = 0, uint[] skills = null)
        {
            // An unknown levelID throws ArgumentException directly instead of returning null. The
            // level row's dwLvlUpExp is passed as the exp argument.
            if (DataManager.GetInstance().resContainer.HasWeaponLevel(levelID))
            {
                OvRes.WeaponLevel tempWeaponLevel = DataManager.GetInstance().resContainer.GetWeaponLevel(levelID);
                int ID = tempWeaponLevel.iWeaponID;
                return GetWeapon(seq, ID, tempWeaponLevel.iLevel, (int)tempWeaponLevel.dwLvlUpExp, skillNumber, skills);
            }
            throw new ArgumentException("invalid weapon levelID:" + levelID);
        }

        public override Equipment Clone()
        {
            // Rebuilds the skill ID array from the current skill objects, so the clone gets the
            // same skills, level and experience.
            List<uint> temp = new List<uint>();
            foreach (EquipmentSkillObj obj in skills)
            {
                temp.Add((uint)obj.ID);
            }
            return GetWeapon(seq, ID, CurrentLevel, CurrentExp, temp.Count, temp.ToArray());
        }

        /// <summary>
        /// Throws for an unknown ID. Skills are built from the first dwSkillNum entries of
        /// SkillGroup, and staticGrade is fixed at 0.
        /// </summary>
        public override EquipmentBaseInfo ReadBaseData(int ID)
        {
            if (!DataManager.GetInstance().resContainer.HasWeapon(ID))
            {
                throw new ArgumentException("invalid weapon ID!" + ID);
            }
            OvRes.Weapon temp = DataManager.GetInstance().resContainer.GetWeapon(ID);
            EquipmentBaseInfo info = new EquipmentBaseInfo();
            info.gradeColor = (GradeColor)temp.iWeaponColor;
            info.staticGrade = 0;
            info.name = TdrHelper.ConvertTDRString(temp.szWeaponName);
            info.describe = TdrHelper.ConvertTDRString(temp.szWeaponDesc);
            info.modelName = TdrHelper.ConvertTDRString(temp.szWeaponModel);
            info.iconSpriteName = TdrHelper.ConvertTDRString(temp.szWeaponIcon);
            info.maxLevel = temp.iMaxLevel;
            info.startSearchID = temp.iStartID;
            info.composeMaterialID = temp.iCompositeFraId;
            info.composeMaterialNum = temp.iCompositeFraNum;
            info.decomposeID = temp.iTaskApartRandomId;
            info.jumpInfo = TdrHelper.ConvertTDRString(temp.szJump);
            info.skills = new List<Skill>();
            for (int index = 0; index < temp.dwSkillNum; index++)
                info.skills.Add(new Skill((int)temp.SkillGroup[index]));
            // Side effect: records the weapon type for Type and UISoundWeaponType.
            this.weaponType = temp.iWeaponType;
            return info;
        }
        /// <summary>
        /// Reads one level row into growth info: its single Attack property plus experience
        /// thresholds and gold costs; throws for an unknown index.
        /// </summary>
        public override EquipmentGrowthInfo ReadGrowthData(int searchIndex, int maxLevel)
        {
            if (!DataManager.GetInstance().resContainer.HasWeaponLevel(searchIndex))
            {
                throw new ArgumentException("invalid weapon growth search index! " + searchIndex);
            }
            OvRes.WeaponLevel tempLevel = DataManager.GetInstance().resContainer.GetWeaponLevel(searchIndex);
            EquipmentGrowthInfo info = new EquipmentGrowthInfo();
            info.LevelValue = tempLevel.iLevel;
            info.properties = new List<PlayerProperty>();
            info.properties.Add(new PlayerProperty(PlayerPropertyType.Attack, tempLevel.iAttackPower));
            info.relatedID = tempLevel.iWeaponID;
            info.totalExp = (int)tempLevel.dwLvlUpExp;
            info.provideExp = (int)tempLevel.dwExpVal;
            info.upgradeGold = (int)tempLevel.dwLvlUpCostGold;
            info.priceOfGold = (int)tempLevel.dwSaleGold;
            info.resolveGold = (int)tempLevel.dwTakeApartcostGold;
            return info;
        }
    }
}
