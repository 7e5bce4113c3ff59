/*
 * Holds one item (a hero, mount, weapon or pet built from a table row, or a material built from an
 * item row) and derives its grade, per-grade level cap, experience progress and display text from
 * its level. Setting Level is the hub: it finds the item's ID in the matching PlayerEquipmentBag
 * template map and compares the level against that template's inclusive grade thresholds to get
 * gradeColor. It then fills gradeNum, curColorMaxLevel and curColorViewMaxLevel and updates the
 * skill's grade effect. The experience helpers read shared PlayerEquipmentBag level maps keyed by
 * startID plus a level, and the label helpers write NGUI colour-tagged names and descriptions
 * chosen by gradeColor. The table-row constructors assign the level field directly, so
 * grade-dependent fields keep their defaults until Level is assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseEquipmentItem
{
    public const string DEFAULT_ICON = "button_setting_normal";
    /// <summary>
    /// Set by callers outside this class; nothing here reads it.
    /// </summary>
    public bool isSelectToMaterial;
    /// <summary>
    /// Read by Compare and operator &lt;, where an equipped item outranks every other check such as
    /// grade or level.
    /// </summary>
    public bool isCurEquiped;
    public bool isCanUpgrade;
    public string iconName;
    /// <summary>
    /// Starts at White_Grade and is rewritten by the Level setter and by each read of PrefabName,
    /// so it follows whatever level was last applied through those two paths.
    /// </summary>
    public GradeColor gradeColor = GradeColor.White_Grade;
    /// <summary>
    /// Lists the fragments needed to leave one grade: up to four fragment ID and count pairs, A to
    /// D, stored in upgradeConditionMterials under the grade the item is currently at.
    /// </summary>
    public class UpgradeMaterialCondition
    {
        public int fragmentID_A;
        public int fragmentNum_A;
        public int fragmentID_B;
        public int fragmentNum_B;
        public int fragmentID_C;
        public int fragmentNum_C;
        public int fragmentID_D;
        public int fragmentNum_D;
        /// <summary>
        /// Fills only the four fragment IDs, so every count stays 0 until it is assigned
        /// separately.
        /// </summary>
        public UpgradeMaterialCondition(int ID_A, int ID_B, int ID_C, int ID_D)
        {
            fragmentID_A = ID_A;
            fragmentID_B = ID_B;
            fragmentID_C = ID_C;
            fragmentID_D = ID_D;
        }
        public UpgradeMaterialCondition() { }
    }

    /// <summary>
    /// The numeric order matters: Compare and operator &lt; rank items by these values, and
    /// SetCurColorMaxLevel subtracts (int)gradeColor from a level. Default is 11, so it sorts above
    /// every purple grade in both comparisons.
    /// </summary>
    public enum GradeColor
    {
        White_Grade = 1,
        Green_Grade = 2,
        Blue_Grade = 3,
        Blue_Grade1 = 4,
        Blue_Grade2 = 5,
        Blue_Grade3 = 6,
        Purple_Grade = 7,
        Purple_Grade1 = 8,
        Purple_Grade2 = 9,
        Purple_Grade3 = 10,
        Default = 11
    }
    #region 公用属性
    /// <summary>
    /// Key into the PlayerEquipmentBag template maps; GetItemGrade looks up this ID to find the
    /// grade thresholds.
    /// </summary>
    public int ID;

    /// <summary>
    /// Holds a GrowthType cast to int; GetItemGrade, the experience helpers and the ordering code
    /// all switch on or compare it.
    /// </summary>
    public int itemType;
    public uint diamondCost;
    public uint goldCost;
    /// <summary>
    /// Base key for the level tables: a row is found at startID plus a level, for example startID
    /// 1000 at Level 3 reads row 1003.
    /// </summary>
    public int startID;
    /// <summary>
    /// Compared with Level by IsMaxLevel and GetNextLevelExpNeeded, and used as the cap level for
    /// Purple_Grade3 in SetCurColorMaxLevel.
    /// </summary>
    public int maxLevel;

    //等级名称
    public int viewLevel;

    //开始等级对应的表中的等级
    public int levelID;

    public string itemName;
    public string whileName;
    public string greenName;
    public string blueName;
    public string purpleName;

    public string itemIcon;
    public string whilteIcon;
    public string greenIcon;
    public string blueIcon;
    public string purpleIcon;



    public string desc;
    public string sourceDesc;
    public string whileDesc;
    public string greenDesc;
    public string blueDesc;
    public string purpleDesc;

    public string quality;

    /// <summary>
    /// Every constructor shown sets this to false, and nothing in this class sets it to true.
    /// </summary>
    public bool isFullLevel;
    //物品可以强化的图鉴位置

    public int seq;
    /// <summary>
    /// Compared with the dwUpgradeExp of level-table rows to work out the remaining and fractional
    /// experience.
    /// </summary>
    public uint experience;
    public uint expProvide;
    //可提供经验的数目
    public int materialNum;
    //选中物品的数目
    public int selectNum;

    /// <summary>
    /// Copied from the table row and kept by the copy constructor; nothing in this class reads it.
    /// </summary>
    public int suitSkillID;
    /// <summary>
    /// Built from the first skill ID of the table row when skillMap knows it, otherwise left null;
    /// the Level setter passes grade changes to it only when it is not null.
    /// </summary>
    public SkillObj skillObj;

    /// <summary>
    /// Paired with composeFramentID and copied from the row by the hero, weapon and pet
    /// constructors; the mount constructor leaves both at 0.
    /// </summary>
    public int composeFragmentNum;
    public int composeFramentID;

    //等级映射 中文: 阿拉伯
    //八  : 8
    public int greenBeginLevel;
    //八+1: 9+
    public int blueBeginLevel;
    //八+2: 9+1
    public int blue_1BeginLevel;
    //八+3: 9+2
    public int blue_2BeginLevel;
    //八+4: 9+3
    public int blue_3BeginLevel;
    //九  : 9+4
    public int purpleBeginLevel;
    //九+1: 10+
    public int purple_1BeginLevel;
    //九+2: 10+1
    public int purple_2BeginLevel;
    //九+3: 10+2
    public int purple_3BeginLevel;

    public int blue_1Num;
    public int blue_2Num;
    public int blue_3Num;
    public int purple_1Num;
    public int purple_2Num;
    public int purple_3Num;

    /// <summary>
    /// Keyed by the current grade; the table constructors and the copy constructor add exactly
    /// three keys (White_Grade, Green_Grade, Blue_Grade3), while the material constructor leaves it
    /// null.
    /// </summary>
    public Dictionary<GradeColor, UpgradeMaterialCondition> upgradeConditionMterials;

    public int sellPrice;
    /// <summary>
    /// Only the weapon constructor fills it, from the row's item ID; the copy constructor carries
    /// it over.
    /// </summary>
    public int expFragmentID;

    public class GradeData
    {
        public string name;
        public string icon;
        public string desc;
    }

    /// <summary>
    /// Chooses how CalculateDeltaScaleWithValueType turns a raw integer into a setting delta:
    /// unchanged, or scaled by 0.0001.
    /// </summary>
    public enum AttrSkillItemValueType
    {
        Value = 0,
        Scale = 1
    }

    /// <summary>
    /// UpdateGameSettingWithAttrSkill casts its int type argument to this enum; any value outside 1
    /// to 8 matches no case and changes nothing.
    /// </summary>
    public enum AttrSkillItemType
    {
        #region 收集类
        /// <summary>
        /// 收集类
        /// </summary>
        Collection = 1,
        #endregion

        #region 销毁敌人技巧提升类
        /// <summary>
        /// 销毁敌人技巧提升类
        /// </summary>
        FightAbilityPromote = 2,
        #endregion

        #region 战斗恢复提升类
        /// <summary>
        /// 战斗恢复提升类
        /// </summary>
        FightRecoveryPromote = 3,
        #endregion

        #region 战斗消耗降低类
        /// <summary>
        /// 战斗消耗降低类
        /// </summary>
        FightReduceConsume = 4,
        #endregion

        #region 战斗分类增益
        /// <summary>
        /// 战斗分类增益
        /// </summary>
        FightCategoryIncreaseHurt = 5,
        #endregion

        #region 战斗分类增益
        /// <summary>
        /// 战斗分类增益
        /// </summary>
        FightCategoryReduceHurt = 6,
        #endregion

        #region 战斗控制
        /// <summary>
        /// 战斗控制
        /// </summary>
        FightControl = 7,
        #endregion

        #region 战斗闪避
        /// <summary>
        /// 战斗闪避
        /// </summary>
        Dodge = 8,
        #endregion
    }
    #endregion

    /// <summary>
    /// Leaves every field at its default, including a null upgradeConditionMterials dictionary.
    /// </summary>
    public BaseEquipmentItem()
    {

    }

    /// <summary>
    /// Goes through the Level property, so gradeColor and the per-grade caps are computed at once;
    /// itemType is still 0 at that point, so GetItemGrade gives Default unless 0 is one of the four
    /// growth types it handles.
    /// </summary>
    public BaseEquipmentItem(int p_ID, uint p_Level, uint p_GoldCost)
    {
        upgradeConditionMterials = new Dictionary<GradeColor, UpgradeMaterialCondition>();
        ID = p_ID;
        Level = p_Level;
        goldCost = p_GoldCost;
        isFullLevel = false;
    }

    /// <summary>
    /// Backing field of Level; writing it directly skips the grade recalculation done in the
    /// setter.
    /// </summary>
    private uint level;

    /// <summary>
    /// Picks the PlayerEquipmentBag template map for the growth type and delegates the threshold
    /// comparison to GetItemGradeByType; any other type, such as Material, gives Default.
    /// </summary>
    private GradeColor GetItemGrade(uint level, GrowthType type, int ID)
    {
        switch (type)
        {
            case GrowthType.Hero:
                return GetItemGradeByType<HeroItemExtension, HeroItem>(PlayerEquipmentBag.heroItemMap, level, ID);
            case GrowthType.Mount:
                return GetItemGradeByType<MountItemExtension, MountItem>(PlayerEquipmentBag.mountMap, level, ID);
            case GrowthType.Weapon:
                return GetItemGradeByType<WeaponItemExtension, WeaponItem>(PlayerEquipmentBag.weaponMap, level, ID);
            case GrowthType.Pet:
                return GetItemGradeByType<PetItemExtension, PetItem>(PlayerEquipmentBag.petMap, level, ID);
        }

        return GradeColor.Default;
    }
    /// <summary>
    /// Same as the three-argument constructor without a gold cost; the level defaults to 1 and is
    /// applied through the Level setter.
    /// </summary>
    public BaseEquipmentItem(int p_ID, uint p_Level = 1)
    {
        upgradeConditionMterials = new Dictionary<GradeColor, UpgradeMaterialCondition>();
        ID = p_ID;
        Level = p_Level;
        isFullLevel = false;
    }
    //hero item
    //*****************************************************************
    public BaseEquipmentItem(OvRes.ResHero hero)
    {
        // Copies a hero table row into this item. The name, description and icon start at their
        // white variants, and the level field is set to 0 directly, so gradeColor stays
        // White_Grade and curColorMaxLevel stays 0 until Level is assigned.
        itemType = (int)GrowthType.Hero;
        upgradeConditionMterials = new Dictionary<GradeColor, UpgradeMaterialCondition>();
        ID = hero.iHeroID;
        // Writes the field, not the property, so no grade lookup runs during construction.
        level = 0;
        diamondCost = hero.dwDiamondPrice;
        goldCost = hero.dwGoldPrice;
        startID = hero.iStartID;
        maxLevel = hero.iMaxLevel;
        whileName = TdrHelper.ConvertTDRString(hero.szWhiteName);
        greenName = TdrHelper.ConvertTDRString(hero.szGreenName);
        blueName = TdrHelper.ConvertTDRString(hero.szBlueName);
        purpleName = TdrHelper.ConvertTDRString(hero.szPurpleName);
        itemName = whileName;

        whileDesc = TdrHelper.ConvertTDRString(hero.szWhiteDesc);
        greenDesc = TdrHelper.ConvertTDRString(hero.szGreenDesc);
        blueDesc = TdrHelper.ConvertTDRString(hero.szBlueDesc);
        purpleDesc = TdrHelper.ConvertTDRString(hero.szPurpleDesc);
        desc = whileDesc;

        sourceDesc = TdrHelper.ConvertTDRString(hero.szDesc);

        whilteIcon = TdrHelper.ConvertTDRString(hero.szWhiteIcon);
        greenIcon = TdrHelper.ConvertTDRString(hero.szGreenIcon);
        blueIcon = TdrHelper.ConvertTDRString(hero.szBlueIcon);
        purpleIcon = TdrHelper.ConvertTDRString(hero.szPurpleIcon);
        itemIcon = whilteIcon;

        quality = TdrHelper.ConvertTDRString(hero.szQuality);

        isFullLevel = false;

        composeFramentID = hero.iCompositeFraItemId;
        composeFragmentNum = hero.iCompositeFraNum;

        //======================
        greenBeginLevel = hero.iGreenGrade;

        // These thresholds are inclusive upper bounds: GetItemGradeByType treats a level up to
        // greenBeginLevel as white, up to blueBeginLevel as green, and so on.
        blueBeginLevel = hero.iBlueGrade;
        blue_1BeginLevel = hero.iBlue1Grade;
        blue_2BeginLevel = hero.iBlue2Grade;
        blue_3BeginLevel = hero.iBlue3Grade;
        //======================
        purpleBeginLevel = hero.iPurpleGrade;
        purple_1BeginLevel = hero.iPurple1Grade;
        purple_2BeginLevel = hero.iPurple2Grade;
        purple_3BeginLevel = hero.iPurple3Grade;
        //======================
        blue_1Num = hero.iBlue1Num;
        blue_2Num = hero.iBlue2Num;
        blue_3Num = hero.iBlue3Num;

        purple_1Num = hero.iPurple1Num;
        purple_2Num = hero.iPurple2Num;
        purple_3Num = hero.iPurple3Num;

        // Each key is the grade being left and takes the row's columns named for the next grade.
        // White_Grade gets the green fragments, Green_Grade the blue ones, and Blue_Grade3 the
        // purple ones.
        upgradeConditionMterials.Add(GradeColor.White_Grade, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_A = hero.iGreenAFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_A = hero.wGreenAFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_B = hero.iGreenBFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_B = hero.wGreenBFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_C = hero.iGreenCFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_C = hero.wGreenCFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_D = hero.iGreenDFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_D = hero.wGreenDFraNum;
        upgradeConditionMterials.Add(GradeColor.Green_Grade, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_A = hero.iBlueAFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_A = hero.wBlueAFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_B = hero.iBlueBFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_B = hero.wBlueBFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_C = hero.iBlueCFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_C = hero.wBlueCFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_D = hero.iBlueDFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_D = hero.wBlueDFraNum;
        upgradeConditionMterials.Add(GradeColor.Blue_Grade3, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_A = hero.iPurpleAFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_A = hero.wPurpleAFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_B = hero.iPurpleBFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_B = hero.wPurpleBFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_C = hero.iPurpleCFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_C = hero.wPurpleCFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_D = hero.iPurpleDFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_D = hero.wPurpleDFraNum;

        suitSkillID = hero.iSuitSkillID;

        // Only the first entry of SkillIDs is used. An ID missing from PlayerEquipmentBag.skillMap
        // logs an error and leaves skillObj null.
        if (hero.iSkillNum > 0)
        {
            if (PlayerEquipmentBag.skillMap.ContainsKey(hero.SkillIDs[0]))
            {
                OvRes.ResSkill res = PlayerEquipmentBag.skillMap[hero.SkillIDs[0]];
                skillObj = new SkillObj(res);
                DebugHelper.LogSkill("hero skill id" + hero.SkillIDs[0]);
                DebugHelper.LogSkill("hero skill name" + skillObj.name);
            }
            else
            {
                GameDebug.LogError("unknown skill id");
            }
        }
    }

    //mount item
    //*****************************************************************
    public BaseEquipmentItem(OvRes.ResMount mount)
    {
        // Copies a mount table row the same way as the hero constructor. The composite-fragment
        // fields are not set here, and level is written directly as 0.
        itemType = (int)GrowthType.Mount;
        upgradeConditionMterials = new Dictionary<GradeColor, UpgradeMaterialCondition>();
        ID = mount.iID;
        level = 0;
        diamondCost = mount.dwDiamondPrice;
        goldCost = mount.dwGoldPrice;
        startID = mount.iStartID;
        maxLevel = mount.iMaxLevel;
        whileName = TdrHelper.ConvertTDRString(mount.szWhiteName);
        greenName = TdrHelper.ConvertTDRString(mount.szGreenName);
        blueName = TdrHelper.ConvertTDRString(mount.szBlueName);
        purpleName = TdrHelper.ConvertTDRString(mount.szPurpleName);
        itemName = whileName;

        whileDesc = TdrHelper.ConvertTDRString(mount.szWhiteDesc);
        greenDesc = TdrHelper.ConvertTDRString(mount.szGreenDesc);
        blueDesc = TdrHelper.ConvertTDRString(mount.szBlueDesc);
        purpleDesc = TdrHelper.ConvertTDRString(mount.szPurpleDesc);
        desc = whileDesc;

        sourceDesc = TdrHelper.ConvertTDRString(mount.szDesc);

        whilteIcon = TdrHelper.ConvertTDRString(mount.szWhiteIcon);
        greenIcon = TdrHelper.ConvertTDRString(mount.szGreenIcon);
        blueIcon = TdrHelper.ConvertTDRString(mount.szBlueIcon);
        purpleIcon = TdrHelper.ConvertTDRString(mount.szPurpleIcon);
        itemIcon = whilteIcon;

        quality = TdrHelper.ConvertTDRString(mount.szQuality);

        isFullLevel = false;

        greenBeginLevel = mount.iGreenGrade;
        blueBeginLevel = mount.iBlueGrade;
        DebugHelper.LogForMaxViewLevel("mount.iBlueGrade" + mount.iBlueGrade);
        blue_1BeginLevel = mount.iBlue1Grade;
        blue_2BeginLevel = mount.iBlue2Grade;
        blue_3BeginLevel = mount.iBlue3Grade;
        purpleBeginLevel = mount.iPurpleGrade;
        purple_1BeginLevel = mount.iPurple1Grade;
        purple_2BeginLevel = mount.iPurple2Grade;
        purple_3BeginLevel = mount.iPurple3Grade;

        blue_1Num = mount.iBlue1Num;
        blue_2Num = mount.iBlue2Num;
        blue_3Num = mount.iBlue3Num;

        purple_1Num = mount.iPurple1Num;
        purple_2Num = mount.iPurple2Num;
        purple_3Num = mount.iPurple3Num;

        // Mount fragment requirements use the same layout as for heroes: the green columns go
        // under White_Grade, blue under Green_Grade and purple under Blue_Grade3.
        upgradeConditionMterials.Add(GradeColor.White_Grade, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_A = mount.iGreenAFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_A = mount.wGreenAFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_B = mount.iGreenBFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_B = mount.wGreenBFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_C = mount.iGreenCFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_C = mount.wGreenCFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_D = mount.iGreenDFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_D = mount.wGreenDFraNum;
        upgradeConditionMterials.Add(GradeColor.Green_Grade, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_A = mount.iBlueAFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_A = mount.wBlueAFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_B = mount.iBlueBFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_B = mount.wBlueBFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_C = mount.iBlueCFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_C = mount.wBlueCFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_D = mount.iBlueDFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_D = mount.wBlueDFraNum;
        upgradeConditionMterials.Add(GradeColor.Blue_Grade3, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_A = mount.iPurpleAFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_A = mount.wPurpleAFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_B = mount.iPurpleBFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_B = mount.wPurpleBFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_C = mount.iPurpleCFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_C = mount.wPurpleCFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_D = mount.iPurpleDFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_D = mount.wPurpleDFraNum;

        suitSkillID = mount.iSuitSkillID;

        // Same skill lookup as for heroes: only the first skill ID, and a null skillObj with a
        // logged error when the ID is unknown.
        if (mount.iSkillNum > 0)
        {
            if (PlayerEquipmentBag.skillMap.ContainsKey(mount.SkillIDs[0]))
            {
                OvRes.ResSkill res = PlayerEquipmentBag.skillMap[mount.SkillIDs[0]];
                skillObj = new SkillObj(res);
                DebugHelper.LogSkill("mount skill id" + mount.SkillIDs[0]);
                DebugHelper.LogSkill("mount skill name" + skillObj.name);
            }
            else
            {
                GameDebug.LogError("unknown skill id");
            }
        }
    }

    //weapon item
    //*****************************************************************
    public BaseEquipmentItem(OvRes.ResWeapon weapon)
    {
        // Copies a weapon table row. Unlike the other growth types, it also records expFragmentID,
        // and the start key comes from the row's iStarID field.
        itemType = (int)GrowthType.Weapon;
        upgradeConditionMterials = new Dictionary<GradeColor, UpgradeMaterialCondition>();
        ID = weapon.iID;
        level = 0;
        diamondCost = weapon.dwDiamondPrice;
        goldCost = weapon.dwGoldPrice;
        startID = weapon.iStarID;
        maxLevel = weapon.iMaxLevel;
        whileName = TdrHelper.ConvertTDRString(weapon.szWhiteName);
        greenName = TdrHelper.ConvertTDRString(weapon.szGreenName);
        blueName = TdrHelper.ConvertTDRString(weapon.szBlueName);
        purpleName = TdrHelper.ConvertTDRString(weapon.szPurpleName);
        itemName = whileName;

        whileDesc = TdrHelper.ConvertTDRString(weapon.szWhiteDesc);
        greenDesc = TdrHelper.ConvertTDRString(weapon.szGreenDesc);
        blueDesc = TdrHelper.ConvertTDRString(weapon.szBlueDesc);
        purpleDesc = TdrHelper.ConvertTDRString(weapon.szPurpleDesc);
        desc = whileDesc;

        sourceDesc = TdrHelper.ConvertTDRString(weapon.szDesc);

        whilteIcon = TdrHelper.ConvertTDRString(weapon.szWhiteIcon);
        greenIcon = TdrHelper.ConvertTDRString(weapon.szGreenIcon);
        blueIcon = TdrHelper.ConvertTDRString(weapon.szBlueIcon);
        purpleIcon = TdrHelper.ConvertTDRString(weapon.szPurpleIcon);
        itemIcon = whilteIcon;

        quality = TdrHelper.ConvertTDRString(weapon.szQuality);

        isFullLevel = false;

        composeFramentID = weapon.iCompositeFraItemId;
        composeFragmentNum = weapon.iCompositeFraNum;

        //======================
        greenBeginLevel = weapon.iGreenGrade;

        blueBeginLevel = weapon.iBlueGrade;
        blue_1BeginLevel = weapon.iBlue1Grade;
        blue_2BeginLevel = weapon.iBlue2Grade;
        blue_3BeginLevel = weapon.iBlue3Grade;
        //======================
        purpleBeginLevel = weapon.iPurpleGrade;
        purpleBeginLevel = weapon.iPurpleGrade;
        purple_1BeginLevel = weapon.iPurple1Grade;
        purple_2BeginLevel = weapon.iPurple2Grade;
        purple_3BeginLevel = weapon.iPurple3Grade;
        //======================

        blue_1Num = weapon.iBlue1Num;
        blue_2Num = weapon.iBlue2Num;
        blue_3Num = weapon.iBlue3Num;

        purple_1Num = weapon.iPurple1Num;
        purple_2Num = weapon.iPurple2Num;
        purple_3Num = weapon.iPurple3Num;

        // Taken from the row's item ID; only weapon items get a value here.
        expFragmentID = weapon.iItemID;

        // The weapon fragment layout matches the other types: each grade key holds the columns for
        // the grade above it.
        upgradeConditionMterials.Add(GradeColor.White_Grade, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_A = weapon.iGreenAFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_A = weapon.wGreenAFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_B = weapon.iGreenBFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_B = weapon.wGreenBFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_C = weapon.iGreenCFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_C = weapon.wGreenCFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_D = weapon.iGreenDFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_D = weapon.wGreenDFraNum;
        upgradeConditionMterials.Add(GradeColor.Green_Grade, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_A = weapon.iBlueAFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_A = weapon.wBlueAFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_B = weapon.iBlueBFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_B = weapon.wBlueBFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_C = weapon.iBlueCFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_C = weapon.wBlueCFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_D = weapon.iBlueDFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_D = weapon.wBlueDFraNum;
        upgradeConditionMterials.Add(GradeColor.Blue_Grade3, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_A = weapon.iPurpleAFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_A = weapon.wPurpleAFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_B = weapon.iPurpleBFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_B = weapon.wPurpleBFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_C = weapon.iPurpleCFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_C = weapon.wPurpleCFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_D = weapon.iPurpleDFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_D = weapon.wPurpleDFraNum;

        suitSkillID = weapon.iSuitSkillID;

        if (weapon.iSkillNum > 0)
        {
            if (PlayerEquipmentBag.skillMap.ContainsKey(weapon.SkillIDs[0]))
            {
                OvRes.ResSkill res = PlayerEquipmentBag.skillMap[weapon.SkillIDs[0]];
                skillObj = new SkillObj(res);
                DebugHelper.LogSkill("weapon skill id" + weapon.SkillIDs[0]);
                DebugHelper.LogSkill("weapon skill name" + skillObj.name);
            }
            else
            {
                GameDebug.LogError("unknown skill id");
            }
        }
    }

    //pet item
    //*****************************************************************
    public BaseEquipmentItem(OvRes.ResPet pet)
    {
        // Copies a pet table row; quality is not read from a pet row, so it stays null, and level
        // is written directly as 0.
        itemType = (int)GrowthType.Pet;
        upgradeConditionMterials = new Dictionary<GradeColor, UpgradeMaterialCondition>();
        ID = pet.iID;
        level = 0;
        diamondCost = pet.dwDiamondPrice;
        goldCost = pet.dwGoldPrice;
        startID = pet.iStartID;
        maxLevel = pet.iMaxLevel;
        whileName = TdrHelper.ConvertTDRString(pet.szWhiteName);
        greenName = TdrHelper.ConvertTDRString(pet.szGreenName);
        blueName = TdrHelper.ConvertTDRString(pet.szBlueName);
        purpleName = TdrHelper.ConvertTDRString(pet.szPurpleName);
        itemName = whileName;

        whileDesc = TdrHelper.ConvertTDRString(pet.szWhiteDesc);
        greenDesc = TdrHelper.ConvertTDRString(pet.szGreenDesc);
        blueDesc = TdrHelper.ConvertTDRString(pet.szBlueDesc);
        purpleDesc = TdrHelper.ConvertTDRString(pet.szPurpleDesc);
        desc = whileDesc;

        sourceDesc = TdrHelper.ConvertTDRString(pet.szDesc);

        whilteIcon = TdrHelper.ConvertTDRString(pet.szWhiteIcon);
        greenIcon = TdrHelper.ConvertTDRString(pet.szGreenIcon);
        blueIcon = TdrHelper.ConvertTDRString(pet.szBlueIcon);
        purpleIcon = TdrHelper.ConvertTDRString(pet.szPurpleIcon);
        itemIcon = whilteIcon;

        isFullLevel = false;

        composeFramentID = pet.iCompositeFraItemId;
        composeFragmentNum = pet.iCompositeFraNum;

        //======================
        greenBeginLevel = pet.iGreenGrade;

        blueBeginLevel = pet.iBlueGrade;
        blue_1BeginLevel = pet.iBlue1Grade;
        blue_2BeginLevel = pet.iBlue2Grade;
        blue_3BeginLevel = pet.iBlue3Grade;
        //======================
        purpleBeginLevel = pet.iPurpleGrade;
        purpleBeginLevel = pet.iPurpleGrade;
        purple_1BeginLevel = pet.iPurple1Grade;
        purple_2BeginLevel = pet.iPurple2Grade;
        purple_3BeginLevel = pet.iPurple3Grade;
        //======================

        blue_1Num = pet.iBlue1Num;
        blue_2Num = pet.iBlue2Num;
        blue_3Num = pet.iBlue3Num;

        purple_1Num = pet.iPurple1Num;
        purple_2Num = pet.iPurple2Num;
        purple_3Num = pet.iPurple3Num;

        // Pet fragment requirements use the same three keys and next-grade column mapping as the
        // other types.
        upgradeConditionMterials.Add(GradeColor.White_Grade, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_A = pet.iGreenAFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_A = pet.wGreenAFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_B = pet.iGreenBFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_B = pet.wGreenBFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_C = pet.iGreenCFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_C = pet.wGreenCFraNum;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_D = pet.iGreenDFraID;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_D = pet.wGreenDFraNum;
        upgradeConditionMterials.Add(GradeColor.Green_Grade, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_A = pet.iBlueAFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_A = pet.wBlueAFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_B = pet.iBlueBFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_B = pet.wBlueBFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_C = pet.iBlueCFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_C = pet.wBlueCFraNum;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_D = pet.iBlueDFraID;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_D = pet.wBlueDFraNum;
        upgradeConditionMterials.Add(GradeColor.Blue_Grade3, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_A = pet.iPurpleAFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_A = pet.wPurpleAFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_B = pet.iPurpleBFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_B = pet.wPurpleBFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_C = pet.iPurpleCFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_C = pet.wPurpleCFraNum;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_D = pet.iPurpleDFraID;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_D = pet.wPurpleDFraNum;

        suitSkillID = pet.iSuitSkillID;

        // Same first-skill lookup as the other constructors; skillObj stays null when the ID is
        // not in skillMap.
        if (pet.iSkillNum > 0)
        {
            if (PlayerEquipmentBag.skillMap.ContainsKey(pet.SkillIDs[0]))
            {
                OvRes.ResSkill res = PlayerEquipmentBag.skillMap[pet.SkillIDs[0]];
                skillObj = new SkillObj(res);
                DebugHelper.LogSkill("weapon skill id" + pet.SkillIDs[0]);
                DebugHelper.LogSkill("weapon skill name" + skillObj.name);
            }
            else
            {
                GameDebug.LogError("unknown skill id");
            }
        }
    }

    public BaseEquipmentItem(BaseEquipmentItem baseItem)
    {
        // Copies the template data from another item. The level field, experience, seq and the
        // selection and equip flags are not copied, so the copy starts at level 0 with gradeColor
        // White_Grade until Level is assigned.
        itemType = baseItem.itemType;
        upgradeConditionMterials = new Dictionary<GradeColor, UpgradeMaterialCondition>();
        ID = baseItem.ID;
        goldCost = baseItem.goldCost;
        startID = baseItem.startID;
        maxLevel = baseItem.maxLevel;
        whileName = baseItem.whileName;
        greenName = baseItem.greenName;
        blueName = baseItem.blueName;
        purpleName = baseItem.purpleName;
        itemName = baseItem.itemName;

        whileDesc = baseItem.whileDesc;
        greenDesc = baseItem.greenDesc;
        blueDesc = baseItem.blueDesc;
        purpleDesc = baseItem.purpleDesc;

        desc = baseItem.desc;

        sourceDesc = baseItem.sourceDesc;

        whilteIcon = baseItem.whilteIcon;
        greenIcon = baseItem.greenIcon;
        blueIcon = baseItem.blueIcon;
        purpleIcon = baseItem.purpleIcon;
        // Reads this copy's own whilteIcon, which was just copied, so the icon is the white one
        // whatever the source's itemIcon was.
        itemIcon = whilteIcon;

        quality = baseItem.quality;

        isFullLevel = false;

        composeFramentID = baseItem.composeFramentID;
        composeFragmentNum = baseItem.composeFragmentNum;

        //======================
        greenBeginLevel = baseItem.greenBeginLevel;

        blueBeginLevel = baseItem.blueBeginLevel;
        blue_1BeginLevel = baseItem.blue_1BeginLevel;
        blue_2BeginLevel = baseItem.blue_2BeginLevel;
        blue_3BeginLevel = baseItem.blue_3BeginLevel;
        //======================
        purpleBeginLevel = baseItem.purpleBeginLevel;
        purpleBeginLevel = baseItem.purpleBeginLevel;
        purple_1BeginLevel = baseItem.purple_1BeginLevel;
        purple_2BeginLevel = baseItem.purple_2BeginLevel;
        purple_3BeginLevel = baseItem.purple_3BeginLevel;
        //======================

        blue_1Num = baseItem.blue_1Num;
        blue_2Num = baseItem.blue_2Num;
        blue_3Num = baseItem.blue_3Num;

        purple_1Num = baseItem.purple_1Num;
        purple_2Num = baseItem.purple_2Num;
        purple_3Num = baseItem.purple_3Num;

        // Builds new condition objects and copies each field, so later edits to the copy's
        // conditions do not reach the source. The source must already hold all three keys, as
        // items from the table or copy constructors do; a material item, whose dictionary is null,
        // cannot be passed here.
        upgradeConditionMterials.Add(GradeColor.White_Grade, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_A = baseItem.upgradeConditionMterials[GradeColor.White_Grade].fragmentID_A;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_A = baseItem.upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_A;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_B = baseItem.upgradeConditionMterials[GradeColor.White_Grade].fragmentID_B;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_B = baseItem.upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_B;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_C = baseItem.upgradeConditionMterials[GradeColor.White_Grade].fragmentID_C;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_C = baseItem.upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_C;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentID_D = baseItem.upgradeConditionMterials[GradeColor.White_Grade].fragmentID_D;
        upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_D = baseItem.upgradeConditionMterials[GradeColor.White_Grade].fragmentNum_D;
        upgradeConditionMterials.Add(GradeColor.Green_Grade, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_A = baseItem.upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_A;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_A = baseItem.upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_A;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_B = baseItem.upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_B;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_B = baseItem.upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_B;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_C = baseItem.upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_C;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_C = baseItem.upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_C;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_D = baseItem.upgradeConditionMterials[GradeColor.Green_Grade].fragmentID_D;
        upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_D = baseItem.upgradeConditionMterials[GradeColor.Green_Grade].fragmentNum_D;
        upgradeConditionMterials.Add(GradeColor.Blue_Grade3, new UpgradeMaterialCondition());
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_A = baseItem.upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_A;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_A = baseItem.upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_A;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_B = baseItem.upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_B;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_B = baseItem.upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_B;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_C = baseItem.upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_C;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_C = baseItem.upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_C;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_D = baseItem.upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentID_D;
        upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_D = baseItem.upgradeConditionMterials[GradeColor.Blue_Grade3].fragmentNum_D;

        expFragmentID = baseItem.expFragmentID;

        // Copied even though the table constructors never set it, so a copy keeps whatever view
        // level the source was given.
        viewLevel = baseItem.viewLevel;

        suitSkillID = baseItem.suitSkillID;

        // Calls Clone on the source skill instead of sharing the reference; with no source skill,
        // the copy's skillObj stays null.
        if (baseItem.skillObj != null)
        {
            skillObj = baseItem.skillObj.Clone();
        }
    }

    //fragment
    //*****************************************************************
    public BaseEquipmentItem(OvRes.ResItem fragment){
        // Builds a material entry from an item row with only an ID, name, description and icon
        // name; upgradeConditionMterials stays null and no grade thresholds are loaded.
        itemType = (int)GrowthType.Material;
        ID = fragment.iItemID;
        desc = TdrHelper.ConvertTDRString(fragment.szDesc);
        itemName = TdrHelper.ConvertTDRString(fragment.szItemName);
        iconName = TdrHelper.ConvertTDRString(fragment.szIconName);
    }

    /// <summary>
    /// Matches the shape of Comparison&lt;BaseEquipmentItem&gt;, with a positive result meaning l
    /// ranks higher. An equipped l wins at once and an equipped r loses. After that the keys are
    /// gradeColor, then Level, then itemType, each compared numerically.
    /// </summary>
    public int Compare(BaseEquipmentItem l, BaseEquipmentItem r)
    {
        if (l.isCurEquiped)
        {
            return 1;
        }
        else if (r.isCurEquiped)
        {
            return -1;
        }
        //equiped > none equipment
        if (l.gradeColor == r.gradeColor)
        {
            // Reached only when neither item is equipped and both grades are equal. For example,
            // two Blue_Grade1 items at levels 12 and 15 return -1 for (12, 15), whatever their
            // types.
            if (l.Level == r.Level)
            {
                if (l.itemType == r.itemType)
                {
                    return 0;
                }
                else
                {
                    if (l.itemType > r.itemType)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            else
            {
                if (l.Level > r.Level)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        }
        else
        {
            if (l.gradeColor > r.gradeColor)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }
    /// <summary>
    /// This getter has a side effect: it recomputes gradeColor from the current level before
    /// choosing the icon. White and green grades share greenIcon, and Default falls back to
    /// greenIcon through the initial value.
    /// </summary>
    public string PrefabName
    {
        get
        {
            string baseIcon = greenIcon;
            gradeColor = GetItemGrade(level, (GrowthType)itemType, ID);
            switch (gradeColor)
            {
                case GradeColor.White_Grade:
                case GradeColor.Green_Grade:
                    baseIcon = greenIcon;
                    break;
                case GradeColor.Blue_Grade:
                case GradeColor.Blue_Grade1:
                case GradeColor.Blue_Grade2:
                case GradeColor.Blue_Grade3:
                    baseIcon = blueIcon;
                    break;
                case GradeColor.Purple_Grade:
                case GradeColor.Purple_Grade1:
                case GradeColor.Purple_Grade2:
                case GradeColor.Purple_Grade3:
                    baseIcon = purpleIcon;
                    break;
            }
            return baseIcon;
        }
    }

    /// <summary>
    /// Compares the uint Level with the int maxLevel after widening both, so a negative maxLevel
    /// would make every level count as max.
    /// </summary>
    public bool IsMaxLevel()
    {
        return Level >= maxLevel;
    }

    /// <summary>
    /// Finds the highest level of the current grade: this is the next grade's begin level, because
    /// GetItemGradeByType treats thresholds as inclusive, and Purple_Grade3 uses maxLevel. The view
    /// cap is that level minus (int)gradeColor plus 1; for example Green_Grade (2) with
    /// blueBeginLevel 20 gives curColorMaxLevel 20 and a view cap of 19. Default gives level 0 and
    /// a view cap of -10, after logging an error.
    /// </summary>
    private void SetCurColorMaxLevel(out int level, out int maxViewLevel)
    {
        switch (gradeColor)
        {
            case GradeColor.White_Grade:
                level = greenBeginLevel;
                break;
            case GradeColor.Green_Grade:
                level = blueBeginLevel;
                break;
            case GradeColor.Blue_Grade:
                level = blue_1BeginLevel;
                break;
            case GradeColor.Blue_Grade1:
                level = blue_2BeginLevel;
                break;
            case GradeColor.Blue_Grade2:
                level = blue_3BeginLevel;
                break;
            case GradeColor.Blue_Grade3:
                level = purpleBeginLevel;
                break;
            case GradeColor.Purple_Grade:
                level = purple_1BeginLevel;
                break;
            case GradeColor.Purple_Grade1:
                level = purple_2BeginLevel;
                break;
            case GradeColor.Purple_Grade2:
                level = purple_3BeginLevel;
                break;
            case GradeColor.Purple_Grade3:
                level = maxLevel;
                break;
            default:
                level = 0;
                maxViewLevel = 0;
                GameDebug.LogError("SetCurColorMaxLevel Default");
                break;

        }

        //3 -> 3
        //4 -> 2
        //5 -> 1
        //6 -> 0
        //7 -> 4
        //8 -> 3
        //9 -> 2
        //10 -> 1
        maxViewLevel = level - (int)gradeColor + 1;
        DebugHelper.LogForMaxViewLevel("maxViewLevel : " + maxViewLevel);
    }

    /// <summary>
    /// Two items match when ID, seq and itemType all agree; the other fields, including level, are
    /// ignored. A null argument gives false.
    /// </summary>
    public bool CheckEquals(BaseEquipmentItem item)
    {
        if (item == null)
        {
            return false;
        }
        return ID == item.ID && seq == item.seq && itemType == item.itemType;
    }

    /// <summary>
    /// Assigning Level is the only path here that refreshes gradeColor, gradeNum and both per-grade
    /// caps together, so change level through this property rather than the field.
    /// </summary>
    public uint Level
    {
        set
        {
            level = value;
            // The thresholds come from the template stored in the PlayerEquipmentBag map for this
            // ID, not from this instance's own begin-level fields, so an ID missing from the map
            // gives Default.
            gradeColor = GetItemGrade(level, (GrowthType)itemType, ID);
            gradeNum = (int)gradeColor;
            // Must run after gradeColor is set, because SetCurColorMaxLevel chooses its threshold
            // from gradeColor.
            SetCurColorMaxLevel(out curColorMaxLevel, out curColorViewMaxLevel);
            // IsMaxLevel reads the new level, so the skill is told both the fresh grade and
            // whether the item has just reached maxLevel.
            if (skillObj != null)
            {
                skillObj.SetGradeEffect(gradeColor, IsMaxLevel());
            }
        }
        get
        {
            return level;
        }
    }

    /// <summary>
    /// Returns how much experience is still missing to reach the next level, read from the row at
    /// startID plus the current Level. For example, a row value of 500 with experience 320 gives
    /// 180. It gives 0 at maxLevel, when experience already meets the row value, and for any type
    /// other than the four growth types.
    /// </summary>
    public uint GetNextLevelExpNeeded()
    {
        uint need = 0;

        // Stops before the table lookup, so no row past the last level is read.
        if (maxLevel == Level)
        {
            return need;
        }

        switch (itemType)
        {
            case (int)GrowthType.Hero:
                {
                    // Hero rows are indexed by startID plus the current level; the weapon table
                    // names the same column dwUpGradeExp with a different case.
                    uint temp = PlayerEquipmentBag.heroLevelMap[startID + (int)Level].dwUpgradeExp;
                    if (temp <= experience)
                    {
                        need = 0;
                    }
                    else
                    {
                        need = temp - experience;
                    }
                }
                break;
            case (int)GrowthType.Mount:
                {
                    uint temp = PlayerEquipmentBag.mountLevelMap[startID + (int)Level].dwUpgradeExp;
                    if (temp <= experience)
                    {
                        need = 0;
                    }
                    else
                    {
                        need = temp - experience;
                    }
                }
                break;
            case (int)GrowthType.Weapon:
                {
                    uint temp = PlayerEquipmentBag.weaponLevelMap[startID + (int)Level].dwUpGradeExp;
                    if (temp <= experience)
                    {
                        need = 0;
                    }
                    else
                    {
                        need = temp - experience;
                    }
                }
                break;
            case (int)GrowthType.Pet:
                {
                    uint temp = PlayerEquipmentBag.petLevelMap[startID + (int)Level].dwUpgradeExp;
                    if (temp <= experience)
                    {
                        need = 0;
                    }
                    else
                    {
                        need = temp - experience;
                    }
                }
                break;
            default:
                break;
        }
        return need;
    }

    /// <summary>
    /// Returns the experience needed to reach this grade's cap, read from the row at startID plus
    /// curColorMaxLevel minus 1. For example, startID 1000 and cap 20 read row 1019.
    /// curColorMaxLevel is filled by the Level setter, so Level must be assigned first. The
    /// subtraction is unsigned, so the result is meaningful only while experience does not exceed
    /// that row's value.
    /// </summary>
    public uint GetFullLevelExpNeeded()
    {
        uint need = 0;

        switch (itemType)
        {
            case (int)GrowthType.Hero:
                need = PlayerEquipmentBag.heroLevelMap[startID + curColorMaxLevel - 1].dwUpgradeExp - experience;
                break;
            case (int)GrowthType.Mount:
                need = PlayerEquipmentBag.mountLevelMap[startID + curColorMaxLevel - 1].dwUpgradeExp - experience;
                break;
            case (int)GrowthType.Weapon:
                need = PlayerEquipmentBag.weaponLevelMap[startID + curColorMaxLevel - 1].dwUpGradeExp - experience;
                break;
            case (int)GrowthType.Pet:
                need = PlayerEquipmentBag.petLevelMap[startID + curColorMaxLevel - 1].dwUpgradeExp - experience;
                break;
            default:
                break;
        }
        return need;
    }


    /// <summary>
    /// Gives the fraction of the current level already earned: the row at startID plus Level is the
    /// target, the row before it is the start. For example, a target of 500, a previous row of 300
    /// and experience 350 give 1 - 150/200 = 0.25. The row before must exist, so Level 0 needs a
    /// row at startID minus 1.
    /// </summary>
    public float GetExpPercentage()
    {
        float deltaExp = 0.0f;
        float percent = 0.0f;

        switch (itemType)
        {
            case (int)GrowthType.Hero:
                // The difference is taken in unsigned arithmetic, then stored as a float, so it is
                // meaningful only while experience is at most the target row's value.
                deltaExp = PlayerEquipmentBag.heroLevelMap[startID + (int)Level].dwUpgradeExp - experience;
                // Experience exactly at the target, or a zero-width level, reads as 0 instead of
                // dividing.
                if (deltaExp == 0 || PlayerEquipmentBag.heroLevelMap[startID + (int)Level].dwUpgradeExp - PlayerEquipmentBag.heroLevelMap[startID + (int)Level - 1].dwUpgradeExp == 0)
                {
                    percent = 0;
                }
                else
                {
                    percent = 1 - deltaExp / (int)(PlayerEquipmentBag.heroLevelMap[startID + (int)Level].dwUpgradeExp - PlayerEquipmentBag.heroLevelMap[startID + (int)Level - 1].dwUpgradeExp);
                }
                break;
            case (int)GrowthType.Mount:
                deltaExp = PlayerEquipmentBag.mountLevelMap[startID + (int)Level].dwUpgradeExp - experience;
                if (deltaExp == 0 || PlayerEquipmentBag.mountLevelMap[startID + (int)Level].dwUpgradeExp - PlayerEquipmentBag.mountLevelMap[startID + (int)Level - 1].dwUpgradeExp == 0)
                {
                    percent = 0;
                }
                else
                {
                    percent = 1 - deltaExp / (int)(PlayerEquipmentBag.mountLevelMap[startID + (int)Level].dwUpgradeExp - PlayerEquipmentBag.mountLevelMap[startID + (int)Level - 1].dwUpgradeExp);
                }
                break;
            case (int)GrowthType.Weapon:
                deltaExp = PlayerEquipmentBag.weaponLevelMap[startID + (int)Level].dwUpGradeExp - experience;
                if (deltaExp == 0 || PlayerEquipmentBag.weaponLevelMap[startID + (int)Level].dwUpGradeExp - PlayerEquipmentBag.weaponLevelMap[startID + (int)Level - 1].dwUpGradeExp == 0)
                {
                    percent = 0;
                }
                else
                {
                    percent = 1 - deltaExp / (int)(PlayerEquipmentBag.weaponLevelMap[startID + (int)Level].dwUpGradeExp - PlayerEquipmentBag.weaponLevelMap[startID + (int)Level - 1].dwUpGradeExp);
                }
                break;
            case (int)GrowthType.Pet:
                deltaExp = PlayerEquipmentBag.petLevelMap[startID + (int)Level].dwUpgradeExp - experience;
                if (deltaExp == 0 || PlayerEquipmentBag.petLevelMap[startID + (int)Level].dwUpgradeExp - PlayerEquipmentBag.petLevelMap[startID + (int)Level - 1].dwUpgradeExp == 0)
                {
                    percent = 0;
                }
                else
                {
                    percent = 1 - deltaExp / (int)(PlayerEquipmentBag.petLevelMap[startID + (int)Level].dwUpgradeExp - PlayerEquipmentBag.petLevelMap[startID + (int)Level - 1].dwUpgradeExp);
                }
                break;
            default:
                break;
        }
        return percent;
    }

    /// <summary>
    /// Maps each grade family to one RGB colour, with channel values written as 0 to 255 over 255.
    /// These are the same colours as the hex tags in PushNameLabTxt (108,255,0 for green; 0,174,255
    /// for blue; 210,54,255 for purple), so change both together. Default and white both give
    /// white.
    /// </summary>
    public static Color GetGradeColor(GradeColor gradeColor)
    {
        float r = 0;
        float g = 0;
        float b = 0;
        float colorScale = 255.0f;
        switch (gradeColor)
        {
            case GradeColor.White_Grade:
                r = 1.0f;
                g = 1.0f;
                b = 1.0f;
                break;
            case GradeColor.Green_Grade:
                r = 108.0f / colorScale;
                g = 1.0f;
                b = 0.0f;
                break;
            case GradeColor.Blue_Grade:
            case GradeColor.Blue_Grade1:
            case GradeColor.Blue_Grade2:
            case GradeColor.Blue_Grade3:
                r = 0.0f;
                g = 174.0f / colorScale;
                b = 1.0f;
                break;
            case GradeColor.Purple_Grade:
            case GradeColor.Purple_Grade1:
            case GradeColor.Purple_Grade2:
            case GradeColor.Purple_Grade3:
                r = 210.0f / colorScale;
                g = 54.0f / colorScale;
                b = 1.0f;
                break;
            default:
                r = 1.0f;
                g = 1.0f;
                b = 1.0f;
                break;
        }
        return new Color(r, g, b);
    }

    /// <summary>
    /// Only forwards to PushNameLabTxt; it does not set the label colour.
    /// </summary>
    public void PushNameLabAll(UILabel label, bool needGrade = true)
    {
        PushNameLabTxt(label, needGrade);
    }
    /// <summary>
    /// Tints the whole label by grade; PushNameLabTxt later resets this tint to white.
    /// </summary>
    public void PushNameLabColor(UILabel label)
    {
        label.color = GetGradeColor(gradeColor);
    }
    /// <summary>
    /// Writes the grade-specific name wrapped in an NGUI colour tag, closed by [-], and can add a
    /// suffix such as " +2 " for sub-grades. Blue_Grade2 with needGrade, for example, gives the
    /// blue-tagged blueName followed by " +2 ".
    /// </summary>
    public void PushNameLabTxt(UILabel label, bool needGrade = true)
    {
        // Resets any tint left by PushNameLabColor so the inline tag alone decides the name
        // colour.
        label.color = Color.white;
        string str = string.Empty;
        switch (gradeColor)
        {
            case GradeColor.White_Grade:
                //白
                str = "[ffffff]" + whileName + "[-]";
                break;
            case GradeColor.Green_Grade:
                //绿
                str = "[6cff00]" + greenName + "[-]";
                break;
            case GradeColor.Blue_Grade:
            case GradeColor.Blue_Grade1:
            case GradeColor.Blue_Grade2:
            case GradeColor.Blue_Grade3:
                //蓝
                str = "[00aeff]" + blueName + "[-]";
                break;
            case GradeColor.Purple_Grade:
            case GradeColor.Purple_Grade1:
            case GradeColor.Purple_Grade2:
            case GradeColor.Purple_Grade3:
                //紫
                str = "[d236ff]" + purpleName + "[-]";
                break;
            default:
                // Default falls back to the untagged description, as it does for material items
                // whose names are not split by grade.
                str = desc;
                break;
        }
        if (needGrade)
        {
            label.text = str + GetItemGradeStr();
        }
        else
        {
            label.text = str;
        }
    }
    public void PushSourceTxt(UILabel label)
    {
        label.text = sourceDesc;
    }

    /// <summary>
    /// Picks the description for the grade family; the four blue sub-grades share blueDesc and the
    /// four purple ones share purpleDesc, and Default uses desc.
    /// </summary>
    public void PushDescLabTxt(UILabel label)
    {
        string str = string.Empty;
        switch (gradeColor)
        {
            case GradeColor.White_Grade:
                str = whileDesc;
                break;
            case GradeColor.Green_Grade:
                str = greenDesc;
                break;
            case GradeColor.Blue_Grade:
            case GradeColor.Blue_Grade1:
            case GradeColor.Blue_Grade2:
            case GradeColor.Blue_Grade3:
                str = blueDesc;
                break;
            case GradeColor.Purple_Grade:
            case GradeColor.Purple_Grade1:
            case GradeColor.Purple_Grade2:
            case GradeColor.Purple_Grade3:
                str = purpleDesc;
                break;
            default:
                str = desc;
                break;
        }
        label.text = str;
    }
    /// <summary>
    /// Turns the sub-grade number into a suffix: 1, 2 or 3 gives " +1 ", " +2 " or " +3 ", and the
    /// base grades give an empty string. Default also yields an empty string after logging an
    /// error.
    /// </summary>
    private string GetItemGradeStr()
    {
        int grade = 0;
        switch (gradeColor)
        {
            case GradeColor.White_Grade:
            case GradeColor.Green_Grade:
            case GradeColor.Blue_Grade:
            case GradeColor.Purple_Grade:
                break;
            case GradeColor.Blue_Grade1:
            case GradeColor.Purple_Grade1:
                grade = 1;
                break;
            case GradeColor.Blue_Grade2:
            case GradeColor.Purple_Grade2:
                grade = 2;
                break;
            case GradeColor.Blue_Grade3:
            case GradeColor.Purple_Grade3:
                grade = 3;
                break;
            default:
                GameDebug.LogError("GetItemGradeStr defualt");
                break;
        }
        DebugHelper.LogItemGradeColor(itemName + " color is " + gradeColor);
        DebugHelper.LogItemGradeColor("add " + grade);
        if (grade == 0)
        {
            return string.Empty;
        }
        return " +" + grade + " ";
    }

    /// <summary>
    /// The generic constraints let it read the threshold fields of the stored template item. The
    /// thresholds are tested in rising order with &lt;=, so the first threshold not below the level
    /// decides the grade. For example, with greenBeginLevel 10 and blueBeginLevel 20, level 10 is
    /// White_Grade and level 11 is Green_Grade.
    /// </summary>
    private GradeColor GetItemGradeByType<T, U>(ContainerHelper<T, U> map, uint level, int ID) where T : IResAccessor<U>, new() where U : BaseEquipmentItem
    {
        // An ID unknown to the map gives Default, which the per-grade helpers treat as their error
        // or fallback case.
        if (map.ContainsKey(ID))
        {
            if (level <= map[ID].greenBeginLevel)
            {
                return GradeColor.White_Grade;
            }
            if (level <= map[ID].blueBeginLevel)
            {
                return GradeColor.Green_Grade;
            }
            if (level <= map[ID].blue_1BeginLevel)
            {
                return GradeColor.Blue_Grade;
            }
            if (level <= map[ID].blue_2BeginLevel)
            {
                return GradeColor.Blue_Grade1;
            }
            if (level <= map[ID].blue_3BeginLevel)
            {
                return GradeColor.Blue_Grade2;
            }
            if (level <= map[ID].purpleBeginLevel)
            {
                return GradeColor.Blue_Grade3;
            }
            if (level <= map[ID].purple_1BeginLevel)
            {
                return GradeColor.Purple_Grade;
            }
            if (level <= map[ID].purple_2BeginLevel)
            {
                return GradeColor.Purple_Grade1;
            }
            if (level <= map[ID].purple_3BeginLevel)
            {
                return GradeColor.Purple_Grade2;
            }
            // A level above every purple threshold lands in the top sub-grade; it is not capped
            // against maxLevel here.
            return GradeColor.Purple_Grade3;
        }
        return GradeColor.Default;
    }

    /// <summary>
    /// Gives a star count per grade family: white 2, green 3, every blue sub-grade 4, every purple
    /// sub-grade 5, and Default 0.
    /// </summary>
    public int GetItemGradeStar()
    {
        int star = 0;
        switch (gradeColor)
        {
            case GradeColor.White_Grade:
                star = 2;
                break;
            case GradeColor.Green_Grade:
                star = 3;
                break;
            case GradeColor.Blue_Grade:
            case GradeColor.Blue_Grade1:
            case GradeColor.Blue_Grade2:
            case GradeColor.Blue_Grade3:
                star = 4;
                break;
            case GradeColor.Purple_Grade:
            case GradeColor.Purple_Grade1:
            case GradeColor.Purple_Grade2:
            case GradeColor.Purple_Grade3:
                star = 5;
                break;
            default:
                star = 0;
                break;
        }
        return star;
    }

    /// <summary>
    /// These three fields are written only by the Level setter; curColorMaxLevel feeds
    /// GetFullLevelExpNeeded, and gradeNum is gradeColor as an int.
    /// </summary>
    public int curColorMaxLevel;
    public int curColorViewMaxLevel;
    public int gradeNum;

    internal uint scoreScale;
    /// <summary>
    /// Adds one skill effect to the shared game settings, picked by type and subType. Each call
    /// accumulates, so applying the same skill twice doubles its effect. An unknown subType throws
    /// ArgumentException, while an unknown type changes nothing.
    /// </summary>
    public void UpdateGameSettingWithAttrSkill(int type, int subType, float value, Action<float> attackAction = null)
    {
        // The settings object comes from the GameConfig singleton, so every item that applies
        // skills writes into the same values.
        var setting = GameConfig.GetInstance().gameSetting;
        // The int type is cast to AttrSkillItemType without a range check; only the eight defined
        // values reach a case.
        switch ((AttrSkillItemType)type)
        {
            case AttrSkillItemType.Collection:
                switch (subType)
                {
                    // 收集加分
                    case 1:
                        setting.scoreScale += value;
                        break;
                    // 收集加金币
                    case 2:
                        setting.goldCoinScale += value;
                        break;
                    // 加道具持续时间
                    case 3:
                        // Item duration is the one value scaled before adding: a value of 1500
                        // adds 1.5.
                        setting.itemTimeExtra += value * 0.001f;
                        break;
                    // 加经验
                    case 4:
                        setting.experienceScale += value;
                        break;
                    default:
                        throw new ArgumentException("Unknown subType " + subType);
                }
                break;
            case AttrSkillItemType.FightAbilityPromote:
                switch (subType)
                {
                    case 1:
                        // When the caller passes attackAction, the attack bonus goes to that
                        // callback instead of attackScale.
                        if (attackAction != null)
                        {
                            attackAction(value);
                        }
                        else
                        {
                            setting.attackScale += value;
                        }
                        break;
                    // 增加生命上限
                    case 2:
                        setting.hpScale += value;
                        break;
                    // 加能量能量获得效率加快
                    case 3:
                        setting.energyIncrementScale += value;
                        break;
                    default:
                        throw new ArgumentException("Unknown subType " + subType);
                }
                break;
            case AttrSkillItemType.FightRecoveryPromote:
                switch (subType)
                {
                    // 生命恢复
                    case 1:
                        setting.hpRestoreExtra += value;
                        break;
                    // 能量恢复加快
                    case 2:
                        setting.energyRestoreSpeedScale += value;
                        break;
                    // 获得能量+X%
                    case 3:
                        setting.energyItemExtra += value;
                        break;
                    default:
                        throw new ArgumentException("Unknown subType " + subType);
                }
                break;
            case AttrSkillItemType.FightReduceConsume:
                switch (subType)
                {
                    // 减少的生命值
                    case 1:
                        setting.hpDecrementScale += value;
                        break;
                    // 减少能量值
                    case 2:
                        setting.energyDecrementScale += value;
                        break;
                    default:
                        throw new ArgumentException("Unknown subType " + subType);
                }
                break;
            case AttrSkillItemType.FightCategoryIncreaseHurt:
                switch (subType)
                {
                    // 飞行敌人
                    case 1:
                        setting.flyingEnemyAttackScale += value;
                        break;
                    // 地面敌人
                    case 2:
                        setting.groundEnemyAttackScale += value;
                        break;
                    // 森林敌人
                    case 3:
                        setting.sceneForest.enemyAttackScale += value;
                        break;
                    case 4:
                        setting.sceneChina.enemyAttackScale += value;
                        break;
                    // 冰雪敌人
                    case 5:
                        setting.sceneIce.enemyAttackScale += value;
                        break;
                    // 宫殿敌人
                    case 6:
                        setting.scenePalace.enemyAttackScale += value;
                        break;
                    // 维京敌人
                    case 7:
                        setting.sceneViking.enemyAttackScale += value;
                        break;
                    // 埃及敌人
                    case 8:
                        setting.sceneEgypt.enemyAttackScale += value;
                        break;
                    // 普通敌人
                    case 9:
                        setting.normalEnemyAttackScale += value;
                        break;
                    // 精英敌人
                    case 10:
                        setting.eliteEnemyAttackScale += value;
                        break;
                    // BOSS
                    case 11:
                        setting.sceneBoss.enemyAttackScale += value;
                        break;
                    default:
                        throw new ArgumentException("Unknown subType " + subType);
                }
                break;
            case AttrSkillItemType.FightCategoryReduceHurt:
                switch (subType)
                {
                    // 飞行敌人
                    case 1:
                        // The reduce-hurt cases subtract from the damage scales, so a value of 0.1
                        // lowers a scale from 1.0 to 0.9.
                        setting.flyingEnemyDamageScale -= value;
                        break;
                    // 地面敌人
                    case 2:
                        setting.groundEnemyDamageScale -= value;
                        break;
                    // 森林敌人
                    case 3:
                        setting.sceneForest.enemyDamageScale -= value;
                        break;
                    // 中国敌人
                    case 4:
                        setting.sceneChina.enemyDamageScale -= value;
                        break;
                    // 冰雪敌人
                    case 5:
                        setting.sceneIce.enemyDamageScale -= value;
                        break;
                    // 宫殿敌人
                    case 6:
                        setting.scenePalace.enemyDamageScale -= value;
                        break;
                    // 维京敌人
                    case 7:
                        setting.sceneViking.enemyDamageScale -= value;
                        break;
                    // 埃及敌人
                    case 8:
                        setting.sceneEgypt.enemyDamageScale -= value;
                        break;
                    // 普通敌人
                    case 9:
                        setting.normalEnemyDamageScale -= value;
                        break;
                    // 精英敌人
                    case 10:
                        setting.eliteEnemyDamageScale -= value;
                        break;
                    // BOSS
                    case 11:
                        setting.sceneBoss.enemyDamageScale -= value;
                        break;
                    // 增加闪避概发生概率
                    case 12:
                        // The last reduce-hurt subType raises the dodge chance instead of lowering
                        // a damage scale.
                        setting.dodgeProbabilityScale += value;
                        break;
                    default:
                        throw new ArgumentException("Unknown subType " + subType);
                }
                break;
            case AttrSkillItemType.FightControl:
                switch (subType)
                {
                    // These control subtypes are accepted, so they do not throw, but they change
                    // no setting.
                    case 1: break;
                    case 2: break;
                    case 3: break;
                    default:
                        throw new ArgumentException("Unknown subType " + subType);
                }
                break;
            case AttrSkillItemType.Dodge:
                switch (subType)
                {
                    // 刺的攻击伤害
                    case 1:
                        // Dodge subtypes 1 to 3 lower a damage scale by subtraction; subtypes 4 to
                        // 7 are accepted but change nothing.
                        setting.stabDamageScale -= value;
                        break;
                    // 朝你飞来的攻击伤害
                    case 2:
                        setting.projectileDamageScale -= value;
                        break;
                    // 障碍物和坑的攻击伤害
                    case 3:
                        setting.obstacleDamageScale -= value;
                        break;
                    // 增加不死鸟复活后持续无敌时间
                    case 4: break;
                    // 增加获得的电池值
                    case 5: break;
                    case 6: break;
                    case 7: break;
                    default:
                        throw new ArgumentException("Unknown subType " + subType);
                }
                break;
        }
    }

    /// <summary>
    /// A Value input is returned as it is, converted to float; a Scale input is treated as
    /// ten-thousandths, so 2500 gives 0.25. An out-of-range enum value gives 0.
    /// </summary>
    public float CalculateDeltaScaleWithValueType(AttrSkillItemValueType item, int delta)
    {
        float value = 0.0f;

        switch (item)
        {
            case AttrSkillItemValueType.Value:
                return delta;
            case AttrSkillItemValueType.Scale:
                value = delta * 0.0001f;
                return value;
        }
        return 0f;
    }

    #region 重载运算符
    /// <summary>
    /// C# requires &lt; and &gt; to be declared together. This one is the negation of &lt;, so two
    /// items that tie on every key give false for &lt; and therefore true for &gt;.
    /// </summary>
    public static bool operator >(BaseEquipmentItem lh , BaseEquipmentItem rh)
    {
        return !(lh < rh);
    }

    /// <summary>
    /// Uses the same keys as Compare in the same order: equipped state, then gradeColor, then
    /// Level, then itemType. It returns true when lh ranks lower.
    /// </summary>
    public static bool operator <(BaseEquipmentItem lh, BaseEquipmentItem rh)
    {
        // An equipped lh is never lower, even when rh is also equipped; an unequipped lh is always
        // lower than an equipped rh.
        if (lh.isCurEquiped)
        {
            return false;
        }
        else if (rh.isCurEquiped)
        {
            return true;
        }
        //equiped < none equipment
        if (lh.gradeColor == rh.gradeColor)
        {
            // Reached only when neither item is equipped and both grades are equal; a tie on level
            // and type as well returns false.
            if (lh.Level == rh.Level)
            {
                if (lh.itemType == rh.itemType)
                {
                    return false;
                }
                else
                {
                    if (lh.itemType < rh.itemType)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (lh.Level < rh.Level)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        else
        {
            if (lh.gradeColor < rh.gradeColor)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    #endregion
}
