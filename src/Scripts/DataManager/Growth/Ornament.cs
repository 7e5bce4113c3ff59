/*
 * Ornament does what Mount does, but for the ornament tables. ReadBaseData maps an ornament row
 * into EquipmentBaseInfo, and ReadGrowthData maps an ornament level row whose only stat is HP.
 * Unlike Mount it keeps no extra type field. GetOrnament logs construction exceptions and returns
 * null, and both GetOrnamentByLevelID and Clone build through it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OvRes;

namespace Growth
{
    public class Ornament : Equipment
    {
        public Ornament(int seq, int ID, int level, int exp, int skillNumber, uint[] skills)
            : base(seq, ID, level, exp, EquipmentType.Ornament, skillNumber, skills)
        {
        }

        /// <summary>
        /// The HP granted at the current level, taken from the growth row's single HP entry; 0 if
        /// that entry is absent.
        /// </summary>
        public int HP
        {
            get
            {
                return _HP;
            }
        }

        public override string PropertyName
        {
            get
            {
                return "生命";
            }
        }

        public override int PropertyValue
        {
            get
            {
                return HP;
            }
        }

        /// <summary>
        /// Any exception from the constructor, such as an unknown ID or an exp below the level's
        /// total, is logged and null is returned.
        /// </summary>
        public static Ornament GetOrnament(int seq, int ID, int level, int exp, int skillNumber, uint[] skills)
        {
            try
            {
                return new Ornament(seq, ID, level, exp, skillNumber, skills);
            }
            catch (Exception e)
            {
                GameDebug.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Uses the level row's cumulative total as exp, the minimum accepted for that level;
        /// skills default to none.
        /// </summary>
        public static Ornament GetOrnamentByLevelID(int seq, int levelID, int skillNumber = 0, uint[] skills = null)
        {
            OrnamentLevel ornamentLevel = DataManager.GetInstance().resContainer.GetOrnamentLevel(levelID);
            int ID = ornamentLevel.iOrnamentID;
            return GetOrnament(seq, ID, ornamentLevel.iLevel, (int)ornamentLevel.dwLvlUpExp, skillNumber, skills);
        }

        /// <summary>
        /// Skill ids are read back from the skills property so the copy carries the same skills;
        /// the new object is separate and its isCurrent is false.
        /// </summary>
        public override Equipment Clone()
        {
            List<uint> list = new List<uint>();
            foreach (EquipmentSkillObj item in this.skills)
            {
                list.Add((uint)item.ID);
            }
            return Ornament.GetOrnament(this.seq, this.ID, this.CurrentLevel, this.CurrentExp, list.Count, list.ToArray());
        }

        public override EquipmentBaseInfo ReadBaseData(int ID)
        {
            if (!DataManager.GetInstance().resContainer.HasOrnament(ID))
            {
                throw new ArgumentException("invalid ornament ID!" + ID);
            }
            var ornament = DataManager.GetInstance().resContainer.GetOrnament(ID);
            EquipmentBaseInfo baseInfo = new EquipmentBaseInfo();
            baseInfo.gradeColor = (GradeColor)ornament.iOrnamentColor;
            // Ornaments have no static grade, so it is always 0.
            baseInfo.staticGrade = 0;
            baseInfo.name = TdrHelper.ConvertTDRString(ornament.szOrnamentName);
            baseInfo.describe = TdrHelper.ConvertTDRString(ornament.szOrnamentDesc);
            baseInfo.modelName = TdrHelper.ConvertTDRString(ornament.szOrnamentModel);
            baseInfo.iconSpriteName = TdrHelper.ConvertTDRString(ornament.szOrnamentIcon);
            baseInfo.maxLevel = ornament.iMaxLevel;
            baseInfo.startSearchID = ornament.iStartID;
            baseInfo.composeMaterialID = ornament.iCompositeFraId;
            baseInfo.composeMaterialNum = ornament.iCompositeFraNum;
            baseInfo.decomposeID = ornament.iTaskApartRandomId;
            baseInfo.jumpInfo = TdrHelper.ConvertTDRString(ornament.szJump);
            baseInfo.skills = new List<Skill>();
            // dwSkillNum bounds how many SkillGroup entries are read.
            for (int i = 0; i < ornament.dwSkillNum; i++)
            {
                baseInfo.skills.Add(new Skill((int)ornament.SkillGroup[i]));
            }
            return baseInfo;
        }

        public override EquipmentGrowthInfo ReadGrowthData(int searchIndex, int maxLevel)
        {
            // Fires when startSearchID + level - 1 names no level row.
            if (!DataManager.GetInstance().resContainer.HasOrnamentLevel(searchIndex))
            {
                throw new ArgumentException("invalid ornament growth search index! " + searchIndex);
            }
            var ornamentLevel = DataManager.GetInstance().resContainer.GetOrnamentLevel(searchIndex);
            EquipmentGrowthInfo growhtInfo = new EquipmentGrowthInfo();
            growhtInfo.LevelValue = ornamentLevel.iLevel;
			growhtInfo.properties = new List<PlayerProperty>();
            // HP is the only property; _HP reads it, and the HP property passes it on.
            growhtInfo.properties.Add(new PlayerProperty(PlayerPropertyType.HP, ornamentLevel.iAddHP));
            growhtInfo.relatedID = ornamentLevel.iOrnamentID;
            growhtInfo.totalExp = (int)ornamentLevel.dwLvlUpExp;
            growhtInfo.provideExp = (int)ornamentLevel.dwExpVal;
            growhtInfo.upgradeGold = (int)ornamentLevel.dwLvlUpCostGold;
			growhtInfo.priceOfGold = (int)ornamentLevel.dwSaleGold;
            growhtInfo.resolveGold = (int)ornamentLevel.dwTakeApartcostGold;
            return growhtInfo;
        }
    }
}
