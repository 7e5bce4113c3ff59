/*
 * Mount fills the two Equipment records from the mount tables in the resource container.
 * ReadBaseData maps a mount row and also records the mount type, and ReadGrowthData maps a mount
 * level row whose only stat is armor. The static factories log any construction exception and
 * return null instead. Clone rebuilds an equivalent mount through the same factory.
 */
using System;
using System.Collections.Generic;
using Growth;
using OvRes;

namespace Growth
{

    public class Mount : Equipment
    {
        /// <summary>
        /// Set only as a side effect of ReadBaseData, which the base constructor always reaches, so
        /// Type and UISoundMountType reflect the table value after construction.
        /// </summary>
        private int mountType;

        public Mount(int seq, int ID, int level, int exp, int skillNumber, uint[] skills)
            : base(seq, ID, level, exp, EquipmentType.Mount, skillNumber, skills)
        {

        }

        public MountType Type
        {
            get
            {
                return (MountType)mountType;
            }
        }
        // 音效表中的坐骑类型
        public UISoundManager.MountType UISoundMountType
        {
            get
            {
                // Casts the same stored number into the sound manager's enum, so both enums are
                // read from one table value.
                return (UISoundManager.MountType)mountType;
            }
        }

        public int armor
        {
            get
            {
                return _armor;
            }
        }

        public override string PropertyName
        {
            get
            {
                return "防御";
            }
        }

        public override int PropertyValue
        {
            get
            {
                return armor;
            }
        }

        /// <summary>
        /// An unknown ID, a missing level row or too little exp is logged and turned into a null
        /// result, so callers must check for null.
        /// </summary>
        public static Mount GetMount(int seq, int ID, int level, int exp, int skillNumber, uint[] skills)
        {
            try
            {
                return new Mount(seq, ID, level, exp, skillNumber, skills);
            }
            catch (Exception ex)
            {
                GameDebug.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// levelID names a level row. Its mount ID and level are used, and exp is set to that row's
        /// own cumulative total, the least that passes the CurrentExp check. Example: a row with
        /// level 4 and total 500 yields a level-4 mount with 500 exp.
        /// </summary>
        public static Mount GetMountByLevelID(int seq, int levelID, int skillNumber = 0, uint[] skills = null)
        {
            OvRes.MountLevel resMountLevel = DataManager.GetInstance().resContainer.GetMountLevel(levelID);
            int ID = resMountLevel.iMountID;
            return GetMount(seq, ID, resMountLevel.iLevel, (int)resMountLevel.dwLvlUpExp, skillNumber, skills);
        }

        /// <summary>
        /// The copy has the same seq, level, exp and skill ids but is a separate object; its
        /// isCurrent starts false because the constructor never sets it.
        /// </summary>
        public override Equipment Clone()
        {
            List<uint> list = new List<uint>();
            foreach (EquipmentSkillObj item in this.skills)
            {
                list.Add((uint)item.ID);
            }
            return Mount.GetMount(this.seq, this.ID, this.CurrentLevel, this.CurrentExp, list.Count, list.ToArray());
        }

        public override EquipmentBaseInfo ReadBaseData(int ID)
        {
            if (!DataManager.GetInstance().resContainer.HasMount(ID))
            {
                // Rejecting an unknown ID here stops construction before any level row is looked
                // up.
                throw new ArgumentException("invalid mount ID:" + ID);
            }
            OvRes.Mount mount = DataManager.GetInstance().resContainer.GetMount(ID);
            EquipmentBaseInfo baseInfo = new EquipmentBaseInfo();
            baseInfo.gradeColor = (GradeColor)mount.iMountColor;
            // Mounts carry no static grade, so it is fixed at 0.
            baseInfo.staticGrade = 0;
            baseInfo.name = TdrHelper.ConvertTDRString(mount.szMountName);
            baseInfo.describe = TdrHelper.ConvertTDRString(mount.szMountDesc);
            baseInfo.modelName = TdrHelper.ConvertTDRString(mount.szMountModel);
            baseInfo.iconSpriteName = TdrHelper.ConvertTDRString(mount.szMountIcon);
            baseInfo.maxLevel = mount.iMaxLevel;
            baseInfo.startSearchID = mount.iStartID;
            baseInfo.composeMaterialID = mount.iCompositeFraId;
            baseInfo.composeMaterialNum = mount.iCompositeFraNum;
            baseInfo.decomposeID = mount.iTaskApartRandomId;
            baseInfo.jumpInfo = TdrHelper.ConvertTDRString(mount.szJump);
            baseInfo.skills = new List<Skill>();
            // The template's skills come from the table row's skill group, apart from the
            // per-instance skill list passed to the constructor.
            for (int i = 0; i < mount.dwSkillNum; i++)
            {
                baseInfo.skills.Add(new Skill((int)mount.SkillGroup[i]));
            }
            mountType = mount.iMountType;
            return baseInfo;
        }

        public override EquipmentGrowthInfo ReadGrowthData(int searchIndex, int maxLevel)
        {
            if (!DataManager.GetInstance().resContainer.HasMountLevel(searchIndex))
            {
                // The index is startSearchID + level - 1, so this fires when a level lies outside
                // the rows the table provides.
                throw new ArgumentException("invalid mount growth search index! " + searchIndex);
            }
            OvRes.MountLevel mountLevel = DataManager.GetInstance().resContainer.GetMountLevel(searchIndex);
            EquipmentGrowthInfo growhtInfo = new EquipmentGrowthInfo();
            growhtInfo.LevelValue = mountLevel.iLevel;
			growhtInfo.properties = new List<PlayerProperty>();
            // Armor is the only property, and it is what _armor and PropertyValue report.
            growhtInfo.properties.Add(new PlayerProperty(PlayerPropertyType.Armor, mountLevel.iArmor));
            growhtInfo.relatedID = mountLevel.iMountID;
            growhtInfo.totalExp = (int)mountLevel.dwLvlUpExp;
            growhtInfo.provideExp = (int)mountLevel.dwExpVal;
            growhtInfo.upgradeGold = (int)mountLevel.dwLvlUpCostGold;
			growhtInfo.priceOfGold = (int)mountLevel.dwSaleGold;
            growhtInfo.resolveGold = (int)mountLevel.dwTakeApartcostGold;
            return growhtInfo;
        }

        public enum MountType
        {
            none = 0,
            Horse = 1,
            Wolf = 2,
            Tiger = 3,
            Fox = 4
        }
    }

}
