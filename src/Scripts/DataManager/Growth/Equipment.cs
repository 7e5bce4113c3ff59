/*
 * Models one upgradable piece of equipment whose fixed data and per-level data come from two
 * lazily loaded records, EquipmentBaseInfo and EquipmentGrowthInfo, built by the virtual
 * ReadBaseData and ReadGrowthData that a subclass overrides. The growth row for a level sits at
 * BaseInfo.startSearchID + level - 1, so levels 1..maxLevel map to consecutive rows. The
 * constructor sets the level first and the experience second. The experience setter rejects totals
 * below the current level's requirement and raises the level while the next row's total is
 * reached. Getters such as name, maxLevel, TotalExp and properties read through BaseInfo or the
 * cached GrowthInfo, and that cache is replaced whenever the level changes.
 */
using System;
using System.Collections.Generic;
using OvRes;
using UnityEngine;

namespace Growth
{
    public class Equipment
    {
        protected const float resolveRate = 0.8f;
        private int currentExp;
        private int currentLevel;
        /// <summary>
        /// Sequence number of this instance; EquipmentContainer uses it as the dictionary key, so
        /// two items with the same seq replace each other there.
        /// </summary>
        public int seq;
        public int ID;
        /// <summary>
        /// Set and cleared by EquipmentContainer.CurrentSeq; DefaultComparison sorts flagged items
        /// ahead of all others.
        /// </summary>
        public bool isCurrent;
        public EquipmentType equipmentType;
        private List<Skill> _skills = new List<Skill>();

        /// <summary>
        /// skillList must hold at least skillNumber entries, and a null array works only when
        /// skillNumber is 0. Level is assigned before exp because the exp setter validates against
        /// that level's TotalExp. Both assignments call the subclass overrides, so an unknown ID, a
        /// missing level row or too little exp throws out of the constructor.
        /// </summary>
        protected Equipment(int seq, int ID, int level, int exp, EquipmentType type, int skillNumber, uint[] skillList)
        {
            this.seq = seq;
            this.ID = ID;
            CurrentLevel = level;
            CurrentExp = exp;
            this.equipmentType = type;
            for (int i = 0; i < skillNumber; i++)
            {
                _skills.Add(new Skill((int)skillList[i]));
            }
        }
        #region common property

        public int provideExp
        {
            get { return GrowthInfo.provideExp; }
        }

        // 升至当前层数需要的总经验
        public int TotalExp
        {
            get { return GrowthInfo.totalExp; }
        }

        // 升级到下一层所需要的总经验
        public int NextLevelTotalExp
        {
            get
            {
                // At maxLevel the next level is clamped to maxLevel itself, so this returns the
                // current row's total and upgradeGold becomes 0.
                int next = Mathf.Min(CurrentLevel + 1, this.maxLevel);
                // Reads the table on every call instead of using the cached growthInfo, since that
                // cache holds the current level's row. Example: startSearchID 1001 at level 3
                // gives next 4 and row 1004.
                EquipmentGrowthInfo growthInfo = ReadGrowthData(this.BaseInfo.startSearchID + next - 1, maxLevel);
                return growthInfo.totalExp;
            }
        }

        // 总经验
        public int CurrentExp
        {
            get
            {
                return currentExp;
            }
            set
            {
                this.currentExp = value;
                // Experience is cumulative: it may not fall below the total required to reach the
                // current level.
                if (currentExp < this.TotalExp)
                {
                    throw new ArgumentException(string.Format("invalid exp:{0} currentLevel:{1} at least need exp:{2}", this.currentExp, this.CurrentLevel, this.TotalExp));
                }
                // Example with totals 100, 250 and 500 for levels 2, 3 and 4: at level 2 an exp of
                // 300 passes 250 and moves to level 3, then stops below 500. The maxLevel check
                // ends the loop once the last row is reached, because NextLevelTotalExp stops
                // growing there.
                while ((currentExp >= this.NextLevelTotalExp) && this.CurrentLevel < this.maxLevel)
                {
                    CurrentLevel++;
                }
            }
        }

        public int CurrentLevel
        {
            get
            {
                return currentLevel;
            }
            set
            {
                // Does nothing when the level is unchanged; otherwise it clamps to maxLevel and
                // reloads the growth row only if the clamped value differs from the old one.
                if (this.currentLevel != value)
                {
                    int temp = currentLevel;
                    currentLevel = Mathf.Min(value, this.maxLevel);
                    if (currentLevel != temp)
                    {
                        this.growthInfo = this.ReadGrowthData(this.BaseInfo.startSearchID + this.currentLevel - 1, this.BaseInfo.maxLevel);
                    }
                }
            }
        }


        public int maxLevel
        {
            get
            {
                return BaseInfo.maxLevel;
            }
        }

        public string name
        {
            get
            {
                return BaseInfo.name;
            }
        }

        public string describe
        {
            get
            {
                return BaseInfo.describe;
            }
        }

        public string iconSpriteName
        {
            get
            {
                return BaseInfo.iconSpriteName;
            }
        }

        public string modelName
        {
            get
            {
                return BaseInfo.modelName;
            }
        }

        public int staticGrade
        {
            get
            {
                return BaseInfo.staticGrade;
            }
        }

        public GradeColor gradeColor
        {
            get
            {
                return BaseInfo.gradeColor;
            }
        }

        public virtual string PropertyName
        {
            get
            {
                return string.Empty;
            }
        }

        public virtual int PropertyValue
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds a new list on every get and tags each skill with this item's grade colour and
        /// current level.
        /// </summary>
        public List<EquipmentSkillObj> skills
        {
            get
            {
                List<EquipmentSkillObj> list=new List<EquipmentSkillObj>();
                foreach (var item in _skills)
                {
                    // 技能配置中的技能等级未使用，使用的card_die_skill表提供的经验信息获得的等级
                    EquipmentSkillObj eItem = new EquipmentSkillObj(item.id, gradeColor, currentLevel);
                    list.Add(eItem);
                }
                return list;
            }
        }

        public string JumpInfo
        {
            get
            {
                return BaseInfo.jumpInfo;
            }
        }

        public List<PlayerProperty> properties
        {
            get
            {
                return GrowthInfo.properties;
            }
        }

        public int upgradeGold
        {
            get
            {
                // The gold needed for the next level is a tenth of the experience gap, truncated:
                // (250 - 100) * 0.1 = 15.
                return (int)((NextLevelTotalExp - TotalExp) * 0.1);
            }
        }

        public int worthGold
        {
            get
            {
                return GrowthInfo.priceOfGold;
            }
        }

        public int resolveGold
        {
            get
            {
                return GrowthInfo.resolveGold;
            }
        }

        public int NextLevelNeedGold
        {
            get
            {
                return GrowthInfo.upgradeGold;
            }
        }

        #endregion

        #region data value

        protected EquipmentGrowthInfo growthInfo;

        protected EquipmentGrowthInfo GrowthInfo
        {
            get
            {
                // Loaded on first use for the current level; the CurrentLevel setter and
                // UpdateLevel replace it later.
                if (this.growthInfo == null)
                {
                    this.growthInfo = this.ReadGrowthData(this.BaseInfo.startSearchID + this.CurrentLevel -1, this.BaseInfo.maxLevel);
                }
                return this.growthInfo;
            }
        }

        protected EquipmentBaseInfo baseInfo;

        protected EquipmentBaseInfo BaseInfo
        {
            get
            {
                if (this.baseInfo == null)
                {
                    this.baseInfo = this.ReadBaseData(this.ID);
                }
                return this.baseInfo;
            }
        }


        #endregion

        # region abstract method 需要子类实现的抽象方法

        /// <summary>
        /// The base versions return null, so any member that reaches BaseInfo or GrowthInfo needs a
        /// subclass that overrides these two.
        /// </summary>
        public virtual EquipmentBaseInfo ReadBaseData(int ID)
        {
            return null;
        }

        public virtual EquipmentGrowthInfo ReadGrowthData(int searchIndex, int maxLevel)
        {
            return null;
        }

        /// <summary>
        /// Mount and Ornament return a new instance with the same seq, ID, level, exp and skill
        /// ids.
        /// </summary>
        public virtual Equipment Clone()
        {
            return null;
        }

        #endregion

        #region 属性快捷读取方式

        /// <summary>
        /// Returns the value of the first Attack entry in the current growth row, or 0 when there
        /// is no list or no such entry; _HP and _armor below do the same for their types.
        /// </summary>
        protected int _attack
        {
            get
            {
                if (properties != null)
                {
                    foreach (var property in properties)
                    {
                        if (property.type == PlayerPropertyType.Attack)
                        {
                            return property.value;
                        }
                    }
                    return 0;
                }
                return 0;
            }
        }

        protected int _HP
        {
            get
            {
                if (properties != null)
                {
                    foreach (var property in properties)
                    {
                        if (property.type == PlayerPropertyType.HP)
                        {
                            return property.value;
                        }
                    }
                    return 0;
                }
                return 0;
            }
        }

        protected int _armor
        {
            get
            {
                if (properties != null)
                {
                    foreach (var property in properties)
                    {
                        if (property.type == PlayerPropertyType.Armor)
                        {
                            return property.value;
                        }
                    }
                    return 0;
                }
                return 0;
            }
        }





        #endregion

        public string ToStringEquip()
        {
            string str =
                "ID:" + this.ID 
                + "level:" + this.CurrentLevel 
                + "neme" + this.name 
                + "worthGold:" + worthGold
                ;
            return str;
        }

        /// <summary>
        /// Sets the level without clamping to maxLevel and without checking experience, then
        /// reloads that level's row. It reads the baseInfo field rather than the property; after
        /// construction that field is always filled, because the constructor's exp assignment
        /// reaches BaseInfo through TotalExp.
        /// </summary>
        public void UpdateLevel(int destLevel)
        {
            this.currentLevel = destLevel;
            this.growthInfo = this.ReadGrowthData(this.baseInfo.startSearchID + destLevel - 1, this.baseInfo.maxLevel);
        }
    }

    #region struct

    // 属性组结构
    public struct PlayerProperty
    {
        public PlayerPropertyType type;
        public int value;
        public PlayerProperty(PlayerPropertyType _type, int rawValue)
        {
            type = _type;
            value = rawValue;
        }
    }

    /// <summary>
    /// Holds a skill id; SkillObj builds the skill object from the resource container on first
    /// access and caches it in this struct value.
    /// </summary>
    public struct Skill
    {
        public int id;
        private SkillObj skillObj;

        public Skill(int ID)
        {
            id = ID;
            skillObj = null;
        }
        public SkillObj SkillObj
        {
            get
            {
                if (skillObj == null)
                {
                    ResSkill resSkill = DataManager.GetInstance().resContainer.GetResSkill(id);
                    skillObj = new SkillObj(resSkill);
                }
                return skillObj;
            }
        }
    }

    #endregion

    #region class

    /// <summary>
    /// One level's row: the stats granted at that level, the cumulative exp needed to reach it, and
    /// its gold amounts.
    /// </summary>
    public class EquipmentGrowthInfo
    {
        public int indexID;
        public List<PlayerProperty> properties;
        public int LevelValue;
        public int relatedID;
        public int totalExp;
        public int provideExp;
        public int upgradeGold;
        public int resolveGold;
        public int priceOfGold;
    }



    /// <summary>
    /// Fixed data for one equipment ID; startSearchID and maxLevel bound its growth rows to
    /// startSearchID .. startSearchID + maxLevel - 1.
    /// </summary>
    public class EquipmentBaseInfo
    {
        public GradeColor gradeColor;
        public string name;
        public string describe;
        public string iconSpriteName;
        public string modelName;
        public int staticGrade;
        public int startSearchID, maxLevel;
        public int composeMaterialID, composeMaterialNum;
        public int decomposeID;
        public List<Skill> skills;
        public string jumpInfo;
    }

    #endregion
}
