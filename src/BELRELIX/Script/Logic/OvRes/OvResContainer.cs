/*
 * Keeps one OvResPackage per game data table and gives three ways to read each table: the whole
 * table as an int-keyed dictionary, one row by key, and a check that a key exists. Load fills the
 * tables in two passes. First, LoadResource reads the built-in copy of every table that has a
 * fixed path. Then, if PatchManager holds an "OvRes" patch with an asset bundle, LoadAssetBundle
 * turns each text asset in that bundle into a new package and SetPackage swaps it in by asset
 * name. A patched table replaces the built-in one as a whole rather than merging rows with it.
 * Every field starts as a package object, so the accessors never hit a null field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Nothing in the class starts loading by itself, so whoever creates it must call Load before the
/// accessors return loaded rows. Load swaps the fields without any locking, so a read that runs
/// while Load is still going can see some tables already patched and others still built-in.
/// </summary>
public class OvResContainer
{
    /// <summary>
    /// Each field holds one table and is named after it with a Data suffix. The part before the
    /// suffix is the exact string SetPackage matches, and also the last segment of the path
    /// LoadResource passes. AwardItem through MapChestItem, plus RouletteChest and TaskPara further
    /// down, have no line in LoadResource. Their rows come only from a bundle asset of the same
    /// name; without one they keep the package created by this initializer.
    /// </summary>
    private OvResPackage AwardItemData = new OvResPackage();
    private OvResPackage ChCondItemData = new OvResPackage();
    private OvResPackage ChCondNodeData = new OvResPackage();
    private OvResPackage ChestItemData = new OvResPackage();
    /// <summary>
    /// ControlerRange is spelled this way in the field, the SetPackage case and the accessors
    /// alike. A bundle asset must use this exact spelling to reach the field.
    /// </summary>
    private OvResPackage ControlerRangeData = new OvResPackage();
    private OvResPackage HeroCompositeConditionData = new OvResPackage();
    /// <summary>
    /// LotteryGroupItem and LotteryItem are tables of their own, apart from ResLotteryGroup and
    /// ResLottery, which LoadResource reads from the shop folder. A patch for one of these names
    /// never changes the others.
    /// </summary>
    private OvResPackage LotteryGroupItemData = new OvResPackage();
    private OvResPackage LotteryItemData = new OvResPackage();
    /// <summary>
    /// MapChestItem, ChestItem, ResChest and RouletteChest are four separate packages. Only
    /// ResChest has a built-in path; the other three are filled by bundle assets alone.
    /// </summary>
    private OvResPackage MapChestItemData = new OvResPackage();
    /// <summary>
    /// Mount and MountLevel are separate from ResMount and ResMountLevel further down. Both pairs
    /// load from the mount folder, but each has its own path, its own SetPackage case and its own
    /// accessors, so reading or patching one pair never affects the other.
    /// </summary>
    private OvResPackage MountData = new OvResPackage();
    private OvResPackage MountLevelData = new OvResPackage();
    private OvResPackage OrnamentData = new OvResPackage();
    private OvResPackage OrnamentLevelData = new OvResPackage();
    /// <summary>
    /// From here through ResWordLibraryData, every field also has a built-in path in LoadResource.
    /// For any of these, a matching bundle asset replaces data that was already loaded rather than
    /// supplying the first rows.
    /// </summary>
    private OvResPackage ResActivityGroupTypeData = new OvResPackage();
    private OvResPackage ResAttrSkillLibData = new OvResPackage();
    private OvResPackage ResAttrSkillRandData = new OvResPackage();
    private OvResPackage ResAttrSkillRandGrpData = new OvResPackage();
    private OvResPackage ResBagExpandData = new OvResPackage();
    private OvResPackage ResBossMapData = new OvResPackage();
    private OvResPackage ResBussinessMarketData = new OvResPackage();
    private OvResPackage ResChallengeCondInfoData = new OvResPackage();
    private OvResPackage ResChallengeTaskData = new OvResPackage();
    private OvResPackage ResChallengeTitleData = new OvResPackage();
    private OvResPackage ResChapterData = new OvResPackage();
    private OvResPackage ResChapterVerifyData = new OvResPackage();
    private OvResPackage ResCheckScoreData = new OvResPackage();
    private OvResPackage ResChestData = new OvResPackage();
    private OvResPackage ResDiamondPurchaseData = new OvResPackage();
    private OvResPackage ResFragmentData = new OvResPackage();
    private OvResPackage ResFriendRankData = new OvResPackage();
    private OvResPackage ResGoldPurchaseData = new OvResPackage();
    private OvResPackage ResGoodsShopData = new OvResPackage();
    private OvResPackage ResGPELevelData = new OvResPackage();
    private OvResPackage ResGPETypeData = new OvResPackage();
    private OvResPackage ResHandbookItemData = new OvResPackage();
    /// <summary>
    /// ResHero, ResHeroNew, ResHeroLevel and ResHeroLevelNew are four independent tables, with
    /// ResHeroGrowthNew as a fifth. An asset named ResHeroNew replaces only ResHeroNewData and
    /// leaves ResHeroData exactly as LoadResource left it.
    /// </summary>
    private OvResPackage ResHeroData = new OvResPackage();
    private OvResPackage ResHeroGrowthNewData = new OvResPackage();
    private OvResPackage ResHeroLevelData = new OvResPackage();
    private OvResPackage ResHeroLevelNewData = new OvResPackage();
    private OvResPackage ResHeroNewData = new OvResPackage();
    private OvResPackage ResHPPriceData = new OvResPackage();
    private OvResPackage ResInitItemData = new OvResPackage();
    private OvResPackage ResItemData = new OvResPackage();
    private OvResPackage ResItemJumpData = new OvResPackage();
    private OvResPackage ResLevelData = new OvResPackage();
    private OvResPackage ResLivenessData = new OvResPackage();
    private OvResPackage ResLotteryData = new OvResPackage();
    private OvResPackage ResLotteryBoxData = new OvResPackage();
    private OvResPackage ResLotteryGroupData = new OvResPackage();
    private OvResPackage ResLotteryPetData = new OvResPackage();
    private OvResPackage ResMapData = new OvResPackage();
    private OvResPackage ResMapChapterData = new OvResPackage();
    private OvResPackage ResMapChapterHeroData = new OvResPackage();
    private OvResPackage ResMapHeroData = new OvResPackage();
    private OvResPackage ResMonsterLevelData = new OvResPackage();
    private OvResPackage ResMonsterTypeData = new OvResPackage();
    /// <summary>
    /// ResMount and ResMountLevel come from different paths than Mount and MountLevel, even though
    /// they share the mount folder. Code that needs both must read both pairs through their own
    /// getters.
    /// </summary>
    private OvResPackage ResMountData = new OvResPackage();
    private OvResPackage ResMountLevelData = new OvResPackage();
    private OvResPackage ResMysteryLimitTimeShopData = new OvResPackage();
    private OvResPackage ResMysteryShopData = new OvResPackage();
    private OvResPackage ResPetData = new OvResPackage();
    private OvResPackage ResPetLevelData = new OvResPackage();
    private OvResPackage ResPetSkillData = new OvResPackage();
    private OvResPackage ResPetSkillLevelData = new OvResPackage();
    private OvResPackage ResPlayerUpgradeData = new OvResPackage();
    private OvResPackage ResPVPGroundItemData = new OvResPackage();
    private OvResPackage ResPVPLevelConfigData = new OvResPackage();
    private OvResPackage ResRobotData = new OvResPackage();
    private OvResPackage ResRouletteData = new OvResPackage();
    private OvResPackage ResScoreData = new OvResPackage();
    private OvResPackage ResSignAwardData = new OvResPackage();
    private OvResPackage ResSkillData = new OvResPackage();
    private OvResPackage ResSuitSkillData = new OvResPackage();
    private OvResPackage ResSysUnlockData = new OvResPackage();
    private OvResPackage ResTaskAchieveData = new OvResPackage();
    private OvResPackage ResTaskActivityData = new OvResPackage();
    private OvResPackage ResTaskDailyData = new OvResPackage();
    private OvResPackage ResTaskMainData = new OvResPackage();
    private OvResPackage ResTemplateData = new OvResPackage();
    private OvResPackage ResTipsData = new OvResPackage();
    private OvResPackage ResTutorialData = new OvResPackage();
    private OvResPackage ResVIPData = new OvResPackage();
    /// <summary>
    /// ResWeapon and ResWeaponLevel are separate from Weapon and WeaponLevel at the end of the
    /// list. All four load from the weapon folder under their own paths.
    /// </summary>
    private OvResPackage ResWeaponData = new OvResPackage();
    private OvResPackage ResWeaponLevelData = new OvResPackage();
    private OvResPackage ResWordForbidData = new OvResPackage();
    private OvResPackage ResWordLibraryData = new OvResPackage();
    /// <summary>
    /// RouletteChest has no built-in path, unlike ResRoulette. Its rows exist only when the patch
    /// bundle carries an asset of this exact name.
    /// </summary>
    private OvResPackage RouletteChestData = new OvResPackage();
    /// <summary>
    /// TaskPara is filled only from the bundle. The task-folder tables loaded in LoadResource never
    /// write to it.
    /// </summary>
    private OvResPackage TaskParaData = new OvResPackage();
    /// <summary>
    /// Weapon and WeaponLevel are distinct from ResWeapon and ResWeaponLevel, and they come last in
    /// LoadResource.
    /// </summary>
    private OvResPackage WeaponData = new OvResPackage();
    private OvResPackage WeaponLevelData = new OvResPackage();

    /// <summary>
    /// Loads the built-in copy of each table that has a fixed path by handing a folder-and-name
    /// path to that table's package. In every call here, the part after the slash equals the name
    /// SetPackage matches. So a bundle asset with that name later replaces exactly the table loaded
    /// on that line: for example, an asset named ResTips replaces what map/ResTips put into
    /// ResTipsData. No call reads another table, so no line depends on an earlier one.
    /// </summary>
    private void LoadResource()
    {
        // Folder names are passed as written, and their letter case differs from folder to folder
        // (mount, Growth, Chapter, shop). Keep each string exactly as it appears when adding or
        // moving a line.
        MountData.LoadResource("mount/Mount");
        MountLevelData.LoadResource("mount/MountLevel");
        OrnamentData.LoadResource("Growth/Ornament");
        OrnamentLevelData.LoadResource("Growth/OrnamentLevel");
        // The task folder provides activity, challenge, liveness, tutorial and task tables. Each
        // still goes into its own package; nothing here shares a package between paths.
        ResActivityGroupTypeData.LoadResource("task/ResActivityGroupType");
        ResAttrSkillLibData.LoadResource("Growth/ResAttrSkillLib");
        ResAttrSkillRandData.LoadResource("Growth/ResAttrSkillRand");
        ResAttrSkillRandGrpData.LoadResource("Growth/ResAttrSkillRandGrp");
        ResBagExpandData.LoadResource("Growth/ResBagExpand");
        // The map folder paths feed ResBossMap, ResMap, the chapter-hero tables, the PVP tables
        // and ResTips. These have no link to the Chapter folder tables below other than their
        // names.
        ResBossMapData.LoadResource("map/ResBossMap");
        ResBussinessMarketData.LoadResource("shop/ResBussinessMarket");
        ResChallengeCondInfoData.LoadResource("task/ResChallengeCondInfo");
        ResChallengeTaskData.LoadResource("task/ResChallengeTask");
        ResChallengeTitleData.LoadResource("task/ResChallengeTitle");
        // Chapter folder tables, including ResRobot and ResScore further down, use a capitalised
        // folder name, unlike the lowercase map and shop folders.
        ResChapterData.LoadResource("Chapter/ResChapter");
        ResChapterVerifyData.LoadResource("Chapter/ResChapterVerify");
        ResCheckScoreData.LoadResource("Chapter/ResCheckScore");
        ResChestData.LoadResource("Chapter/ResChest");
        ResDiamondPurchaseData.LoadResource("shop/ResDiamondPurchase");
        ResFragmentData.LoadResource("Growth/ResFragment");
        ResFriendRankData.LoadResource("sns/ResFriendRank");
        ResGoldPurchaseData.LoadResource("shop/ResGoldPurchase");
        ResGoodsShopData.LoadResource("shop/ResGoodsShop");
        ResGPELevelData.LoadResource("Growth/ResGPELevel");
        ResGPETypeData.LoadResource("Growth/ResGPEType");
        ResHandbookItemData.LoadResource("shop/ResHandbookItem");
        // The old and New-suffixed hero tables are loaded side by side, each from its own path.
        // Loading one does not skip or replace the other.
        ResHeroData.LoadResource("Growth/ResHero");
        ResHeroGrowthNewData.LoadResource("Growth/ResHeroGrowthNew");
        ResHeroLevelData.LoadResource("Growth/ResHeroLevel");
        ResHeroLevelNewData.LoadResource("Growth/ResHeroLevelNew");
        ResHeroNewData.LoadResource("Growth/ResHeroNew");
        ResHPPriceData.LoadResource("shop/ResHPPrice");
        ResInitItemData.LoadResource("item/ResInitItem");
        ResItemData.LoadResource("item/ResItem");
        ResItemJumpData.LoadResource("item/ResItemJump");
        ResLevelData.LoadResource("Growth/ResLevel");
        ResLivenessData.LoadResource("task/ResLiveness");
        ResLotteryData.LoadResource("shop/ResLottery");
        ResLotteryBoxData.LoadResource("shop/ResLotteryBox");
        ResLotteryGroupData.LoadResource("shop/ResLotteryGroup");
        ResLotteryPetData.LoadResource("shop/ResLotteryPet");
        ResMapData.LoadResource("map/ResMap");
        ResMapChapterData.LoadResource("map/ResMapChapter");
        ResMapChapterHeroData.LoadResource("map/ResMapChapterHero");
        ResMapHeroData.LoadResource("map/ResMapHero");
        ResMonsterLevelData.LoadResource("Growth/ResMonsterLevel");
        ResMonsterTypeData.LoadResource("Growth/ResMonsterType");
        // ResMount reads mount/ResMount into its own package, apart from the mount/Mount table
        // loaded into MountData on the first line.
        ResMountData.LoadResource("mount/ResMount");
        ResMountLevelData.LoadResource("mount/ResMountLevel");
        ResMysteryLimitTimeShopData.LoadResource("shop/ResMysteryLimitTimeShop");
        ResMysteryShopData.LoadResource("shop/ResMysteryShop");
        ResPetData.LoadResource("Growth/ResPet");
        ResPetLevelData.LoadResource("Growth/ResPetLevel");
        ResPetSkillData.LoadResource("Growth/ResPetSkill");
        ResPetSkillLevelData.LoadResource("Growth/ResPetSkillLevel");
        ResPlayerUpgradeData.LoadResource("Growth/ResPlayerUpgrade");
        ResPVPGroundItemData.LoadResource("map/ResPVPGroundItem");
        ResPVPLevelConfigData.LoadResource("map/ResPVPLevelConfig");
        ResRobotData.LoadResource("Chapter/ResRobot");
        ResRouletteData.LoadResource("shop/ResRoulette");
        ResScoreData.LoadResource("Chapter/ResScore");
        ResSignAwardData.LoadResource("sign/ResSignAward");
        ResSkillData.LoadResource("Growth/ResSkill");
        ResSuitSkillData.LoadResource("Growth/ResSuitSkill");
        ResSysUnlockData.LoadResource("Growth/ResSysUnlock");
        ResTaskAchieveData.LoadResource("task/ResTaskAchieve");
        ResTaskActivityData.LoadResource("task/ResTaskActivity");
        ResTaskDailyData.LoadResource("task/ResTaskDaily");
        ResTaskMainData.LoadResource("task/ResTaskMain");
        ResTemplateData.LoadResource("sns/ResTemplate");
        ResTipsData.LoadResource("map/ResTips");
        ResTutorialData.LoadResource("task/ResTutorial");
        ResVIPData.LoadResource("shop/ResVIP");
        // ResWeapon and ResWeaponLevel read from the weapon folder here, while Weapon and
        // WeaponLevel read from the same folder in the last two calls.
        ResWeaponData.LoadResource("weapon/ResWeapon");
        ResWeaponLevelData.LoadResource("weapon/ResWeaponLevel");
        ResWordForbidData.LoadResource("word/ResWordForbid");
        ResWordLibraryData.LoadResource("word/ResWordLibrary");
        // Weapon and WeaponLevel are the final built-in loads. Nothing runs after them in this
        // method, and the patch pass in Load starts only once this method returns.
        WeaponData.LoadResource("weapon/Weapon");
        WeaponLevelData.LoadResource("weapon/WeaponLevel");
    }

    /// <summary>
    /// Routes a package built from a bundle asset to the field whose table name equals the asset
    /// name, replacing the reference that field held. The match is an exact, case-sensitive string
    /// comparison, so an asset named resitem falls through to the default and is dropped. For
    /// example, an asset named ResItem makes ResItemData point at the new package, and the rows
    /// that came from item/ResItem can no longer be reached through this container.
    /// </summary>
    private void SetPackage(string name, OvResPackage package)
    {
        // Adding a table means adding a field, a case here, and the dictionary, item and Has
        // accessors. If it has a built-in copy, a LoadResource line is needed too. Without the
        // case, a bundle asset for the new table is silently ignored.
        switch (name)
        {
            // These first cases, together with RouletteChest and TaskPara, are the only way the
            // bundle-only tables receive rows.
            case "AwardItem":
                AwardItemData = package;
                break;
            case "ChCondItem":
                ChCondItemData = package;
                break;
            case "ChCondNode":
                ChCondNodeData = package;
                break;
            case "ChestItem":
                ChestItemData = package;
                break;
            case "ControlerRange":
                ControlerRangeData = package;
                break;
            case "HeroCompositeCondition":
                HeroCompositeConditionData = package;
                break;
            case "LotteryGroupItem":
                LotteryGroupItemData = package;
                break;
            case "LotteryItem":
                LotteryItemData = package;
                break;
            case "MapChestItem":
                MapChestItemData = package;
                break;
            // Mount is matched as its own name; it does not reach ResMountData, which only the
            // ResMount case below sets.
            case "Mount":
                MountData = package;
                break;
            case "MountLevel":
                MountLevelData = package;
                break;
            case "Ornament":
                OrnamentData = package;
                break;
            case "OrnamentLevel":
                OrnamentLevelData = package;
                break;
            case "ResActivityGroupType":
                ResActivityGroupTypeData = package;
                break;
            case "ResAttrSkillLib":
                ResAttrSkillLibData = package;
                break;
            case "ResAttrSkillRand":
                ResAttrSkillRandData = package;
                break;
            case "ResAttrSkillRandGrp":
                ResAttrSkillRandGrpData = package;
                break;
            case "ResBagExpand":
                ResBagExpandData = package;
                break;
            case "ResBossMap":
                ResBossMapData = package;
                break;
            case "ResBussinessMarket":
                ResBussinessMarketData = package;
                break;
            case "ResChallengeCondInfo":
                ResChallengeCondInfoData = package;
                break;
            case "ResChallengeTask":
                ResChallengeTaskData = package;
                break;
            case "ResChallengeTitle":
                ResChallengeTitleData = package;
                break;
            case "ResChapter":
                ResChapterData = package;
                break;
            case "ResChapterVerify":
                ResChapterVerifyData = package;
                break;
            case "ResCheckScore":
                ResCheckScoreData = package;
                break;
            case "ResChest":
                ResChestData = package;
                break;
            case "ResDiamondPurchase":
                ResDiamondPurchaseData = package;
                break;
            case "ResFragment":
                ResFragmentData = package;
                break;
            case "ResFriendRank":
                ResFriendRankData = package;
                break;
            case "ResGoldPurchase":
                ResGoldPurchaseData = package;
                break;
            case "ResGoodsShop":
                ResGoodsShopData = package;
                break;
            case "ResGPELevel":
                ResGPELevelData = package;
                break;
            case "ResGPEType":
                ResGPETypeData = package;
                break;
            case "ResHandbookItem":
                ResHandbookItemData = package;
                break;
            // ResHero and ResHeroNew are matched as whole strings, so an asset named ResHeroNew
            // never lands in ResHeroData even though one name begins with the other.
            case "ResHero":
                ResHeroData = package;
                break;
            case "ResHeroGrowthNew":
                ResHeroGrowthNewData = package;
                break;
            case "ResHeroLevel":
                ResHeroLevelData = package;
                break;
            case "ResHeroLevelNew":
                ResHeroLevelNewData = package;
                break;
            case "ResHeroNew":
                ResHeroNewData = package;
                break;
            case "ResHPPrice":
                ResHPPriceData = package;
                break;
            case "ResInitItem":
                ResInitItemData = package;
                break;
            case "ResItem":
                ResItemData = package;
                break;
            case "ResItemJump":
                ResItemJumpData = package;
                break;
            case "ResLevel":
                ResLevelData = package;
                break;
            case "ResLiveness":
                ResLivenessData = package;
                break;
            case "ResLottery":
                ResLotteryData = package;
                break;
            case "ResLotteryBox":
                ResLotteryBoxData = package;
                break;
            case "ResLotteryGroup":
                ResLotteryGroupData = package;
                break;
            case "ResLotteryPet":
                ResLotteryPetData = package;
                break;
            case "ResMap":
                ResMapData = package;
                break;
            case "ResMapChapter":
                ResMapChapterData = package;
                break;
            case "ResMapChapterHero":
                ResMapChapterHeroData = package;
                break;
            case "ResMapHero":
                ResMapHeroData = package;
                break;
            case "ResMonsterLevel":
                ResMonsterLevelData = package;
                break;
            case "ResMonsterType":
                ResMonsterTypeData = package;
                break;
            case "ResMount":
                ResMountData = package;
                break;
            case "ResMountLevel":
                ResMountLevelData = package;
                break;
            case "ResMysteryLimitTimeShop":
                ResMysteryLimitTimeShopData = package;
                break;
            case "ResMysteryShop":
                ResMysteryShopData = package;
                break;
            case "ResPet":
                ResPetData = package;
                break;
            case "ResPetLevel":
                ResPetLevelData = package;
                break;
            case "ResPetSkill":
                ResPetSkillData = package;
                break;
            case "ResPetSkillLevel":
                ResPetSkillLevelData = package;
                break;
            case "ResPlayerUpgrade":
                ResPlayerUpgradeData = package;
                break;
            case "ResPVPGroundItem":
                ResPVPGroundItemData = package;
                break;
            case "ResPVPLevelConfig":
                ResPVPLevelConfigData = package;
                break;
            case "ResRobot":
                ResRobotData = package;
                break;
            case "ResRoulette":
                ResRouletteData = package;
                break;
            case "ResScore":
                ResScoreData = package;
                break;
            case "ResSignAward":
                ResSignAwardData = package;
                break;
            case "ResSkill":
                ResSkillData = package;
                break;
            case "ResSuitSkill":
                ResSuitSkillData = package;
                break;
            case "ResSysUnlock":
                ResSysUnlockData = package;
                break;
            case "ResTaskAchieve":
                ResTaskAchieveData = package;
                break;
            case "ResTaskActivity":
                ResTaskActivityData = package;
                break;
            case "ResTaskDaily":
                ResTaskDailyData = package;
                break;
            case "ResTaskMain":
                ResTaskMainData = package;
                break;
            case "ResTemplate":
                ResTemplateData = package;
                break;
            case "ResTips":
                ResTipsData = package;
                break;
            case "ResTutorial":
                ResTutorialData = package;
                break;
            case "ResVIP":
                ResVIPData = package;
                break;
            case "ResWeapon":
                ResWeaponData = package;
                break;
            case "ResWeaponLevel":
                ResWeaponLevelData = package;
                break;
            case "ResWordForbid":
                ResWordForbidData = package;
                break;
            case "ResWordLibrary":
                ResWordLibraryData = package;
                break;
            // RouletteChest and TaskPara are matched here even though LoadResource has no path for
            // them. That makes the bundle their only source.
            case "RouletteChest":
                RouletteChestData = package;
                break;
            case "TaskPara":
                TaskParaData = package;
                break;
            // Weapon is matched as its own name, separate from the ResWeapon case above.
            case "Weapon":
                WeaponData = package;
                break;
            case "WeaponLevel":
                WeaponLevelData = package;
                break;
            // An asset name with no matching case changes nothing. The package built for it goes
            // unused, so extra assets in the bundle have no effect on the container.
            default:
                break;
        }
    }

    /// <summary>
    /// Each dictionary getter returns the whole table of one package, keyed by int and typed as the
    /// OvRes class named like the field. The field is read at call time. So a dictionary fetched
    /// before Load, or before the patch was applied, came from the package the field held back
    /// then, not from the one SetPackage put there later. Fetch after Load returns to see patched
    /// rows.
    /// </summary>
    public Dictionary<int, OvRes.AwardItem> GetAwardItemDictionary()
    {
        // Unless the patch bundle carries an AwardItem asset, this reads the package made by the
        // field initializer, because LoadResource never loads this table.
        return AwardItemData.GetItemDictionary<OvRes.AwardItem>();
    }

    public Dictionary<int, OvRes.ChCondItem> GetChCondItemDictionary()
    {
        return ChCondItemData.GetItemDictionary<OvRes.ChCondItem>();
    }

    public Dictionary<int, OvRes.ChCondNode> GetChCondNodeDictionary()
    {
        return ChCondNodeData.GetItemDictionary<OvRes.ChCondNode>();
    }

    public Dictionary<int, OvRes.ChestItem> GetChestItemDictionary()
    {
        return ChestItemData.GetItemDictionary<OvRes.ChestItem>();
    }

    public Dictionary<int, OvRes.ControlerRange> GetControlerRangeDictionary()
    {
        return ControlerRangeData.GetItemDictionary<OvRes.ControlerRange>();
    }

    public Dictionary<int, OvRes.HeroCompositeCondition> GetHeroCompositeConditionDictionary()
    {
        return HeroCompositeConditionData.GetItemDictionary<OvRes.HeroCompositeCondition>();
    }

    public Dictionary<int, OvRes.LotteryGroupItem> GetLotteryGroupItemDictionary()
    {
        return LotteryGroupItemData.GetItemDictionary<OvRes.LotteryGroupItem>();
    }

    public Dictionary<int, OvRes.LotteryItem> GetLotteryItemDictionary()
    {
        return LotteryItemData.GetItemDictionary<OvRes.LotteryItem>();
    }

    public Dictionary<int, OvRes.MapChestItem> GetMapChestItemDictionary()
    {
        return MapChestItemData.GetItemDictionary<OvRes.MapChestItem>();
    }

    /// <summary>
    /// Reads MountData, not ResMountData; this getter and GetResMountDictionary return different
    /// tables.
    /// </summary>
    public Dictionary<int, OvRes.Mount> GetMountDictionary()
    {
        return MountData.GetItemDictionary<OvRes.Mount>();
    }

    public Dictionary<int, OvRes.MountLevel> GetMountLevelDictionary()
    {
        return MountLevelData.GetItemDictionary<OvRes.MountLevel>();
    }

    public Dictionary<int, OvRes.Ornament> GetOrnamentDictionary()
    {
        return OrnamentData.GetItemDictionary<OvRes.Ornament>();
    }

    public Dictionary<int, OvRes.OrnamentLevel> GetOrnamentLevelDictionary()
    {
        return OrnamentLevelData.GetItemDictionary<OvRes.OrnamentLevel>();
    }

    /// <summary>
    /// From this getter on, the dictionary getters read tables that also have a built-in copy. Only
    /// the final three, RouletteChest, TaskPara and Weapon aside, follow the same rule as the first
    /// block.
    /// </summary>
    public Dictionary<int, OvRes.ResActivityGroupType> GetResActivityGroupTypeDictionary()
    {
        return ResActivityGroupTypeData.GetItemDictionary<OvRes.ResActivityGroupType>();
    }

    public Dictionary<int, OvRes.ResAttrSkillLib> GetResAttrSkillLibDictionary()
    {
        return ResAttrSkillLibData.GetItemDictionary<OvRes.ResAttrSkillLib>();
    }

    public Dictionary<int, OvRes.ResAttrSkillRand> GetResAttrSkillRandDictionary()
    {
        return ResAttrSkillRandData.GetItemDictionary<OvRes.ResAttrSkillRand>();
    }

    public Dictionary<int, OvRes.ResAttrSkillRandGrp> GetResAttrSkillRandGrpDictionary()
    {
        return ResAttrSkillRandGrpData.GetItemDictionary<OvRes.ResAttrSkillRandGrp>();
    }

    public Dictionary<int, OvRes.ResBagExpand> GetResBagExpandDictionary()
    {
        return ResBagExpandData.GetItemDictionary<OvRes.ResBagExpand>();
    }

    public Dictionary<int, OvRes.ResBossMap> GetResBossMapDictionary()
    {
        return ResBossMapData.GetItemDictionary<OvRes.ResBossMap>();
    }

    public Dictionary<int, OvRes.ResBussinessMarket> GetResBussinessMarketDictionary()
    {
        return ResBussinessMarketData.GetItemDictionary<OvRes.ResBussinessMarket>();
    }

    public Dictionary<int, OvRes.ResChallengeCondInfo> GetResChallengeCondInfoDictionary()
    {
        return ResChallengeCondInfoData.GetItemDictionary<OvRes.ResChallengeCondInfo>();
    }

    public Dictionary<int, OvRes.ResChallengeTask> GetResChallengeTaskDictionary()
    {
        return ResChallengeTaskData.GetItemDictionary<OvRes.ResChallengeTask>();
    }

    public Dictionary<int, OvRes.ResChallengeTitle> GetResChallengeTitleDictionary()
    {
        return ResChallengeTitleData.GetItemDictionary<OvRes.ResChallengeTitle>();
    }

    public Dictionary<int, OvRes.ResChapter> GetResChapterDictionary()
    {
        return ResChapterData.GetItemDictionary<OvRes.ResChapter>();
    }

    public Dictionary<int, OvRes.ResChapterVerify> GetResChapterVerifyDictionary()
    {
        return ResChapterVerifyData.GetItemDictionary<OvRes.ResChapterVerify>();
    }

    public Dictionary<int, OvRes.ResCheckScore> GetResCheckScoreDictionary()
    {
        return ResCheckScoreData.GetItemDictionary<OvRes.ResCheckScore>();
    }

    public Dictionary<int, OvRes.ResChest> GetResChestDictionary()
    {
        return ResChestData.GetItemDictionary<OvRes.ResChest>();
    }

    public Dictionary<int, OvRes.ResDiamondPurchase> GetResDiamondPurchaseDictionary()
    {
        return ResDiamondPurchaseData.GetItemDictionary<OvRes.ResDiamondPurchase>();
    }

    public Dictionary<int, OvRes.ResFragment> GetResFragmentDictionary()
    {
        return ResFragmentData.GetItemDictionary<OvRes.ResFragment>();
    }

    public Dictionary<int, OvRes.ResFriendRank> GetResFriendRankDictionary()
    {
        return ResFriendRankData.GetItemDictionary<OvRes.ResFriendRank>();
    }

    public Dictionary<int, OvRes.ResGoldPurchase> GetResGoldPurchaseDictionary()
    {
        return ResGoldPurchaseData.GetItemDictionary<OvRes.ResGoldPurchase>();
    }

    public Dictionary<int, OvRes.ResGoodsShop> GetResGoodsShopDictionary()
    {
        return ResGoodsShopData.GetItemDictionary<OvRes.ResGoodsShop>();
    }

    public Dictionary<int, OvRes.ResGPELevel> GetResGPELevelDictionary()
    {
        return ResGPELevelData.GetItemDictionary<OvRes.ResGPELevel>();
    }

    public Dictionary<int, OvRes.ResGPEType> GetResGPETypeDictionary()
    {
        return ResGPETypeData.GetItemDictionary<OvRes.ResGPEType>();
    }

    public Dictionary<int, OvRes.ResHandbookItem> GetResHandbookItemDictionary()
    {
        return ResHandbookItemData.GetItemDictionary<OvRes.ResHandbookItem>();
    }

    /// <summary>
    /// ResHero and ResHeroNew are read by separate getters from separate packages. A patch to
    /// either one changes only the dictionary its own getter returns.
    /// </summary>
    public Dictionary<int, OvRes.ResHero> GetResHeroDictionary()
    {
        return ResHeroData.GetItemDictionary<OvRes.ResHero>();
    }

    public Dictionary<int, OvRes.ResHeroGrowthNew> GetResHeroGrowthNewDictionary()
    {
        return ResHeroGrowthNewData.GetItemDictionary<OvRes.ResHeroGrowthNew>();
    }

    public Dictionary<int, OvRes.ResHeroLevel> GetResHeroLevelDictionary()
    {
        return ResHeroLevelData.GetItemDictionary<OvRes.ResHeroLevel>();
    }

    public Dictionary<int, OvRes.ResHeroLevelNew> GetResHeroLevelNewDictionary()
    {
        return ResHeroLevelNewData.GetItemDictionary<OvRes.ResHeroLevelNew>();
    }

    public Dictionary<int, OvRes.ResHeroNew> GetResHeroNewDictionary()
    {
        return ResHeroNewData.GetItemDictionary<OvRes.ResHeroNew>();
    }

    public Dictionary<int, OvRes.ResHPPrice> GetResHPPriceDictionary()
    {
        return ResHPPriceData.GetItemDictionary<OvRes.ResHPPrice>();
    }

    public Dictionary<int, OvRes.ResInitItem> GetResInitItemDictionary()
    {
        return ResInitItemData.GetItemDictionary<OvRes.ResInitItem>();
    }

    public Dictionary<int, OvRes.ResItem> GetResItemDictionary()
    {
        return ResItemData.GetItemDictionary<OvRes.ResItem>();
    }

    public Dictionary<int, OvRes.ResItemJump> GetResItemJumpDictionary()
    {
        return ResItemJumpData.GetItemDictionary<OvRes.ResItemJump>();
    }

    public Dictionary<int, OvRes.ResLevel> GetResLevelDictionary()
    {
        return ResLevelData.GetItemDictionary<OvRes.ResLevel>();
    }

    public Dictionary<int, OvRes.ResLiveness> GetResLivenessDictionary()
    {
        return ResLivenessData.GetItemDictionary<OvRes.ResLiveness>();
    }

    public Dictionary<int, OvRes.ResLottery> GetResLotteryDictionary()
    {
        return ResLotteryData.GetItemDictionary<OvRes.ResLottery>();
    }

    public Dictionary<int, OvRes.ResLotteryBox> GetResLotteryBoxDictionary()
    {
        return ResLotteryBoxData.GetItemDictionary<OvRes.ResLotteryBox>();
    }

    public Dictionary<int, OvRes.ResLotteryGroup> GetResLotteryGroupDictionary()
    {
        return ResLotteryGroupData.GetItemDictionary<OvRes.ResLotteryGroup>();
    }

    public Dictionary<int, OvRes.ResLotteryPet> GetResLotteryPetDictionary()
    {
        return ResLotteryPetData.GetItemDictionary<OvRes.ResLotteryPet>();
    }

    public Dictionary<int, OvRes.ResMap> GetResMapDictionary()
    {
        return ResMapData.GetItemDictionary<OvRes.ResMap>();
    }

    public Dictionary<int, OvRes.ResMapChapter> GetResMapChapterDictionary()
    {
        return ResMapChapterData.GetItemDictionary<OvRes.ResMapChapter>();
    }

    public Dictionary<int, OvRes.ResMapChapterHero> GetResMapChapterHeroDictionary()
    {
        return ResMapChapterHeroData.GetItemDictionary<OvRes.ResMapChapterHero>();
    }

    public Dictionary<int, OvRes.ResMapHero> GetResMapHeroDictionary()
    {
        return ResMapHeroData.GetItemDictionary<OvRes.ResMapHero>();
    }

    public Dictionary<int, OvRes.ResMonsterLevel> GetResMonsterLevelDictionary()
    {
        return ResMonsterLevelData.GetItemDictionary<OvRes.ResMonsterLevel>();
    }

    public Dictionary<int, OvRes.ResMonsterType> GetResMonsterTypeDictionary()
    {
        return ResMonsterTypeData.GetItemDictionary<OvRes.ResMonsterType>();
    }

    public Dictionary<int, OvRes.ResMount> GetResMountDictionary()
    {
        return ResMountData.GetItemDictionary<OvRes.ResMount>();
    }

    public Dictionary<int, OvRes.ResMountLevel> GetResMountLevelDictionary()
    {
        return ResMountLevelData.GetItemDictionary<OvRes.ResMountLevel>();
    }

    public Dictionary<int, OvRes.ResMysteryLimitTimeShop> GetResMysteryLimitTimeShopDictionary()
    {
        return ResMysteryLimitTimeShopData.GetItemDictionary<OvRes.ResMysteryLimitTimeShop>();
    }

    public Dictionary<int, OvRes.ResMysteryShop> GetResMysteryShopDictionary()
    {
        return ResMysteryShopData.GetItemDictionary<OvRes.ResMysteryShop>();
    }

    public Dictionary<int, OvRes.ResPet> GetResPetDictionary()
    {
        return ResPetData.GetItemDictionary<OvRes.ResPet>();
    }

    public Dictionary<int, OvRes.ResPetLevel> GetResPetLevelDictionary()
    {
        return ResPetLevelData.GetItemDictionary<OvRes.ResPetLevel>();
    }

    public Dictionary<int, OvRes.ResPetSkill> GetResPetSkillDictionary()
    {
        return ResPetSkillData.GetItemDictionary<OvRes.ResPetSkill>();
    }

    public Dictionary<int, OvRes.ResPetSkillLevel> GetResPetSkillLevelDictionary()
    {
        return ResPetSkillLevelData.GetItemDictionary<OvRes.ResPetSkillLevel>();
    }

    public Dictionary<int, OvRes.ResPlayerUpgrade> GetResPlayerUpgradeDictionary()
    {
        return ResPlayerUpgradeData.GetItemDictionary<OvRes.ResPlayerUpgrade>();
    }

    public Dictionary<int, OvRes.ResPVPGroundItem> GetResPVPGroundItemDictionary()
    {
        return ResPVPGroundItemData.GetItemDictionary<OvRes.ResPVPGroundItem>();
    }

    public Dictionary<int, OvRes.ResPVPLevelConfig> GetResPVPLevelConfigDictionary()
    {
        return ResPVPLevelConfigData.GetItemDictionary<OvRes.ResPVPLevelConfig>();
    }

    public Dictionary<int, OvRes.ResRobot> GetResRobotDictionary()
    {
        return ResRobotData.GetItemDictionary<OvRes.ResRobot>();
    }

    public Dictionary<int, OvRes.ResRoulette> GetResRouletteDictionary()
    {
        return ResRouletteData.GetItemDictionary<OvRes.ResRoulette>();
    }

    public Dictionary<int, OvRes.ResScore> GetResScoreDictionary()
    {
        return ResScoreData.GetItemDictionary<OvRes.ResScore>();
    }

    public Dictionary<int, OvRes.ResSignAward> GetResSignAwardDictionary()
    {
        return ResSignAwardData.GetItemDictionary<OvRes.ResSignAward>();
    }

    public Dictionary<int, OvRes.ResSkill> GetResSkillDictionary()
    {
        return ResSkillData.GetItemDictionary<OvRes.ResSkill>();
    }

    public Dictionary<int, OvRes.ResSuitSkill> GetResSuitSkillDictionary()
    {
        return ResSuitSkillData.GetItemDictionary<OvRes.ResSuitSkill>();
    }

    public Dictionary<int, OvRes.ResSysUnlock> GetResSysUnlockDictionary()
    {
        return ResSysUnlockData.GetItemDictionary<OvRes.ResSysUnlock>();
    }

    public Dictionary<int, OvRes.ResTaskAchieve> GetResTaskAchieveDictionary()
    {
        return ResTaskAchieveData.GetItemDictionary<OvRes.ResTaskAchieve>();
    }

    public Dictionary<int, OvRes.ResTaskActivity> GetResTaskActivityDictionary()
    {
        return ResTaskActivityData.GetItemDictionary<OvRes.ResTaskActivity>();
    }

    public Dictionary<int, OvRes.ResTaskDaily> GetResTaskDailyDictionary()
    {
        return ResTaskDailyData.GetItemDictionary<OvRes.ResTaskDaily>();
    }

    public Dictionary<int, OvRes.ResTaskMain> GetResTaskMainDictionary()
    {
        return ResTaskMainData.GetItemDictionary<OvRes.ResTaskMain>();
    }

    public Dictionary<int, OvRes.ResTemplate> GetResTemplateDictionary()
    {
        return ResTemplateData.GetItemDictionary<OvRes.ResTemplate>();
    }

    public Dictionary<int, OvRes.ResTips> GetResTipsDictionary()
    {
        return ResTipsData.GetItemDictionary<OvRes.ResTips>();
    }

    public Dictionary<int, OvRes.ResTutorial> GetResTutorialDictionary()
    {
        return ResTutorialData.GetItemDictionary<OvRes.ResTutorial>();
    }

    public Dictionary<int, OvRes.ResVIP> GetResVIPDictionary()
    {
        return ResVIPData.GetItemDictionary<OvRes.ResVIP>();
    }

    /// <summary>
    /// ResWeapon is read from ResWeaponData; GetWeaponDictionary further down reads the separate
    /// Weapon table.
    /// </summary>
    public Dictionary<int, OvRes.ResWeapon> GetResWeaponDictionary()
    {
        return ResWeaponData.GetItemDictionary<OvRes.ResWeapon>();
    }

    public Dictionary<int, OvRes.ResWeaponLevel> GetResWeaponLevelDictionary()
    {
        return ResWeaponLevelData.GetItemDictionary<OvRes.ResWeaponLevel>();
    }

    public Dictionary<int, OvRes.ResWordForbid> GetResWordForbidDictionary()
    {
        return ResWordForbidData.GetItemDictionary<OvRes.ResWordForbid>();
    }

    public Dictionary<int, OvRes.ResWordLibrary> GetResWordLibraryDictionary()
    {
        return ResWordLibraryData.GetItemDictionary<OvRes.ResWordLibrary>();
    }

    /// <summary>
    /// This table's rows come only from a bundle asset named RouletteChest, since no built-in path
    /// is loaded for it.
    /// </summary>
    public Dictionary<int, OvRes.RouletteChest> GetRouletteChestDictionary()
    {
        return RouletteChestData.GetItemDictionary<OvRes.RouletteChest>();
    }

    /// <summary>
    /// TaskPara likewise has no built-in load, so the dictionary reflects only what the patch
    /// bundle supplied.
    /// </summary>
    public Dictionary<int, OvRes.TaskPara> GetTaskParaDictionary()
    {
        return TaskParaData.GetItemDictionary<OvRes.TaskPara>();
    }

    public Dictionary<int, OvRes.Weapon> GetWeaponDictionary()
    {
        return WeaponData.GetItemDictionary<OvRes.Weapon>();
    }

    public Dictionary<int, OvRes.WeaponLevel> GetWeaponLevelDictionary()
    {
        return WeaponLevelData.GetItemDictionary<OvRes.WeaponLevel>();
    }

    /// <summary>
    /// Single-row lookups by integer key into the same packages the dictionary getters read. What
    /// comes back for a key the table lacks is decided by OvResPackage.GetItem. Callers that may
    /// pass unknown keys can call the matching Has method first, which checks the same field.
    /// </summary>
    public OvRes.AwardItem GetAwardItem(int key)
    {
        // For a bundle-only table like this one, a key is found only if the patch bundle supplied
        // an AwardItem asset containing that row.
        return AwardItemData.GetItem<OvRes.AwardItem>(key);
    }

    public OvRes.ChCondItem GetChCondItem(int key)
    {
        return ChCondItemData.GetItem<OvRes.ChCondItem>(key);
    }

    public OvRes.ChCondNode GetChCondNode(int key)
    {
        return ChCondNodeData.GetItem<OvRes.ChCondNode>(key);
    }

    public OvRes.ChestItem GetChestItem(int key)
    {
        return ChestItemData.GetItem<OvRes.ChestItem>(key);
    }

    public OvRes.ControlerRange GetControlerRange(int key)
    {
        return ControlerRangeData.GetItem<OvRes.ControlerRange>(key);
    }

    public OvRes.HeroCompositeCondition GetHeroCompositeCondition(int key)
    {
        return HeroCompositeConditionData.GetItem<OvRes.HeroCompositeCondition>(key);
    }

    public OvRes.LotteryGroupItem GetLotteryGroupItem(int key)
    {
        return LotteryGroupItemData.GetItem<OvRes.LotteryGroupItem>(key);
    }

    public OvRes.LotteryItem GetLotteryItem(int key)
    {
        return LotteryItemData.GetItem<OvRes.LotteryItem>(key);
    }

    public OvRes.MapChestItem GetMapChestItem(int key)
    {
        return MapChestItemData.GetItem<OvRes.MapChestItem>(key);
    }

    /// <summary>
    /// Looks up MountData; a key that exists in ResMount is not found here unless Mount has a row
    /// with the same key.
    /// </summary>
    public OvRes.Mount GetMount(int key)
    {
        return MountData.GetItem<OvRes.Mount>(key);
    }

    public OvRes.MountLevel GetMountLevel(int key)
    {
        return MountLevelData.GetItem<OvRes.MountLevel>(key);
    }

    public OvRes.Ornament GetOrnament(int key)
    {
        return OrnamentData.GetItem<OvRes.Ornament>(key);
    }

    public OvRes.OrnamentLevel GetOrnamentLevel(int key)
    {
        return OrnamentLevelData.GetItem<OvRes.OrnamentLevel>(key);
    }

    public OvRes.ResActivityGroupType GetResActivityGroupType(int key)
    {
        return ResActivityGroupTypeData.GetItem<OvRes.ResActivityGroupType>(key);
    }

    public OvRes.ResAttrSkillLib GetResAttrSkillLib(int key)
    {
        return ResAttrSkillLibData.GetItem<OvRes.ResAttrSkillLib>(key);
    }

    public OvRes.ResAttrSkillRand GetResAttrSkillRand(int key)
    {
        return ResAttrSkillRandData.GetItem<OvRes.ResAttrSkillRand>(key);
    }

    public OvRes.ResAttrSkillRandGrp GetResAttrSkillRandGrp(int key)
    {
        return ResAttrSkillRandGrpData.GetItem<OvRes.ResAttrSkillRandGrp>(key);
    }

    public OvRes.ResBagExpand GetResBagExpand(int key)
    {
        return ResBagExpandData.GetItem<OvRes.ResBagExpand>(key);
    }

    public OvRes.ResBossMap GetResBossMap(int key)
    {
        return ResBossMapData.GetItem<OvRes.ResBossMap>(key);
    }

    public OvRes.ResBussinessMarket GetResBussinessMarket(int key)
    {
        return ResBussinessMarketData.GetItem<OvRes.ResBussinessMarket>(key);
    }

    public OvRes.ResChallengeCondInfo GetResChallengeCondInfo(int key)
    {
        return ResChallengeCondInfoData.GetItem<OvRes.ResChallengeCondInfo>(key);
    }

    public OvRes.ResChallengeTask GetResChallengeTask(int key)
    {
        return ResChallengeTaskData.GetItem<OvRes.ResChallengeTask>(key);
    }

    public OvRes.ResChallengeTitle GetResChallengeTitle(int key)
    {
        return ResChallengeTitleData.GetItem<OvRes.ResChallengeTitle>(key);
    }

    public OvRes.ResChapter GetResChapter(int key)
    {
        return ResChapterData.GetItem<OvRes.ResChapter>(key);
    }

    public OvRes.ResChapterVerify GetResChapterVerify(int key)
    {
        return ResChapterVerifyData.GetItem<OvRes.ResChapterVerify>(key);
    }

    public OvRes.ResCheckScore GetResCheckScore(int key)
    {
        return ResCheckScoreData.GetItem<OvRes.ResCheckScore>(key);
    }

    public OvRes.ResChest GetResChest(int key)
    {
        return ResChestData.GetItem<OvRes.ResChest>(key);
    }

    public OvRes.ResDiamondPurchase GetResDiamondPurchase(int key)
    {
        return ResDiamondPurchaseData.GetItem<OvRes.ResDiamondPurchase>(key);
    }

    public OvRes.ResFragment GetResFragment(int key)
    {
        return ResFragmentData.GetItem<OvRes.ResFragment>(key);
    }

    public OvRes.ResFriendRank GetResFriendRank(int key)
    {
        return ResFriendRankData.GetItem<OvRes.ResFriendRank>(key);
    }

    public OvRes.ResGoldPurchase GetResGoldPurchase(int key)
    {
        return ResGoldPurchaseData.GetItem<OvRes.ResGoldPurchase>(key);
    }

    public OvRes.ResGoodsShop GetResGoodsShop(int key)
    {
        return ResGoodsShopData.GetItem<OvRes.ResGoodsShop>(key);
    }

    public OvRes.ResGPELevel GetResGPELevel(int key)
    {
        return ResGPELevelData.GetItem<OvRes.ResGPELevel>(key);
    }

    public OvRes.ResGPEType GetResGPEType(int key)
    {
        return ResGPETypeData.GetItem<OvRes.ResGPEType>(key);
    }

    public OvRes.ResHandbookItem GetResHandbookItem(int key)
    {
        return ResHandbookItemData.GetItem<OvRes.ResHandbookItem>(key);
    }

    public OvRes.ResHero GetResHero(int key)
    {
        return ResHeroData.GetItem<OvRes.ResHero>(key);
    }

    public OvRes.ResHeroGrowthNew GetResHeroGrowthNew(int key)
    {
        return ResHeroGrowthNewData.GetItem<OvRes.ResHeroGrowthNew>(key);
    }

    public OvRes.ResHeroLevel GetResHeroLevel(int key)
    {
        return ResHeroLevelData.GetItem<OvRes.ResHeroLevel>(key);
    }

    public OvRes.ResHeroLevelNew GetResHeroLevelNew(int key)
    {
        return ResHeroLevelNewData.GetItem<OvRes.ResHeroLevelNew>(key);
    }

    public OvRes.ResHeroNew GetResHeroNew(int key)
    {
        return ResHeroNewData.GetItem<OvRes.ResHeroNew>(key);
    }

    public OvRes.ResHPPrice GetResHPPrice(int key)
    {
        return ResHPPriceData.GetItem<OvRes.ResHPPrice>(key);
    }

    public OvRes.ResInitItem GetResInitItem(int key)
    {
        return ResInitItemData.GetItem<OvRes.ResInitItem>(key);
    }

    /// <summary>
    /// ResItem is one of the tables a patch can replace. After the patch, a key that was only in
    /// the built-in item/ResItem data is no longer found here.
    /// </summary>
    public OvRes.ResItem GetResItem(int key)
    {
        return ResItemData.GetItem<OvRes.ResItem>(key);
    }

    public OvRes.ResItemJump GetResItemJump(int key)
    {
        return ResItemJumpData.GetItem<OvRes.ResItemJump>(key);
    }

    public OvRes.ResLevel GetResLevel(int key)
    {
        return ResLevelData.GetItem<OvRes.ResLevel>(key);
    }

    public OvRes.ResLiveness GetResLiveness(int key)
    {
        return ResLivenessData.GetItem<OvRes.ResLiveness>(key);
    }

    public OvRes.ResLottery GetResLottery(int key)
    {
        return ResLotteryData.GetItem<OvRes.ResLottery>(key);
    }

    public OvRes.ResLotteryBox GetResLotteryBox(int key)
    {
        return ResLotteryBoxData.GetItem<OvRes.ResLotteryBox>(key);
    }

    public OvRes.ResLotteryGroup GetResLotteryGroup(int key)
    {
        return ResLotteryGroupData.GetItem<OvRes.ResLotteryGroup>(key);
    }

    public OvRes.ResLotteryPet GetResLotteryPet(int key)
    {
        return ResLotteryPetData.GetItem<OvRes.ResLotteryPet>(key);
    }

    public OvRes.ResMap GetResMap(int key)
    {
        return ResMapData.GetItem<OvRes.ResMap>(key);
    }

    public OvRes.ResMapChapter GetResMapChapter(int key)
    {
        return ResMapChapterData.GetItem<OvRes.ResMapChapter>(key);
    }

    public OvRes.ResMapChapterHero GetResMapChapterHero(int key)
    {
        return ResMapChapterHeroData.GetItem<OvRes.ResMapChapterHero>(key);
    }

    public OvRes.ResMapHero GetResMapHero(int key)
    {
        return ResMapHeroData.GetItem<OvRes.ResMapHero>(key);
    }

    public OvRes.ResMonsterLevel GetResMonsterLevel(int key)
    {
        return ResMonsterLevelData.GetItem<OvRes.ResMonsterLevel>(key);
    }

    public OvRes.ResMonsterType GetResMonsterType(int key)
    {
        return ResMonsterTypeData.GetItem<OvRes.ResMonsterType>(key);
    }

    public OvRes.ResMount GetResMount(int key)
    {
        return ResMountData.GetItem<OvRes.ResMount>(key);
    }

    public OvRes.ResMountLevel GetResMountLevel(int key)
    {
        return ResMountLevelData.GetItem<OvRes.ResMountLevel>(key);
    }

    public OvRes.ResMysteryLimitTimeShop GetResMysteryLimitTimeShop(int key)
    {
        return ResMysteryLimitTimeShopData.GetItem<OvRes.ResMysteryLimitTimeShop>(key);
    }

    public OvRes.ResMysteryShop GetResMysteryShop(int key)
    {
        return ResMysteryShopData.GetItem<OvRes.ResMysteryShop>(key);
    }

    public OvRes.ResPet GetResPet(int key)
    {
        return ResPetData.GetItem<OvRes.ResPet>(key);
    }

    public OvRes.ResPetLevel GetResPetLevel(int key)
    {
        return ResPetLevelData.GetItem<OvRes.ResPetLevel>(key);
    }

    public OvRes.ResPetSkill GetResPetSkill(int key)
    {
        return ResPetSkillData.GetItem<OvRes.ResPetSkill>(key);
    }

    public OvRes.ResPetSkillLevel GetResPetSkillLevel(int key)
    {
        return ResPetSkillLevelData.GetItem<OvRes.ResPetSkillLevel>(key);
    }

    public OvRes.ResPlayerUpgrade GetResPlayerUpgrade(int key)
    {
        return ResPlayerUpgradeData.GetItem<OvRes.ResPlayerUpgrade>(key);
    }

    public OvRes.ResPVPGroundItem GetResPVPGroundItem(int key)
    {
        return ResPVPGroundItemData.GetItem<OvRes.ResPVPGroundItem>(key);
    }

    public OvRes.ResPVPLevelConfig GetResPVPLevelConfig(int key)
    {
        return ResPVPLevelConfigData.GetItem<OvRes.ResPVPLevelConfig>(key);
    }

    public OvRes.ResRobot GetResRobot(int key)
    {
        return ResRobotData.GetItem<OvRes.ResRobot>(key);
    }

    public OvRes.ResRoulette GetResRoulette(int key)
    {
        return ResRouletteData.GetItem<OvRes.ResRoulette>(key);
    }

    public OvRes.ResScore GetResScore(int key)
    {
        return ResScoreData.GetItem<OvRes.ResScore>(key);
    }

    public OvRes.ResSignAward GetResSignAward(int key)
    {
        return ResSignAwardData.GetItem<OvRes.ResSignAward>(key);
    }

    public OvRes.ResSkill GetResSkill(int key)
    {
        return ResSkillData.GetItem<OvRes.ResSkill>(key);
    }

    public OvRes.ResSuitSkill GetResSuitSkill(int key)
    {
        return ResSuitSkillData.GetItem<OvRes.ResSuitSkill>(key);
    }

    public OvRes.ResSysUnlock GetResSysUnlock(int key)
    {
        return ResSysUnlockData.GetItem<OvRes.ResSysUnlock>(key);
    }

    public OvRes.ResTaskAchieve GetResTaskAchieve(int key)
    {
        return ResTaskAchieveData.GetItem<OvRes.ResTaskAchieve>(key);
    }

    public OvRes.ResTaskActivity GetResTaskActivity(int key)
    {
        return ResTaskActivityData.GetItem<OvRes.ResTaskActivity>(key);
    }

    public OvRes.ResTaskDaily GetResTaskDaily(int key)
    {
        return ResTaskDailyData.GetItem<OvRes.ResTaskDaily>(key);
    }

    public OvRes.ResTaskMain GetResTaskMain(int key)
    {
        return ResTaskMainData.GetItem<OvRes.ResTaskMain>(key);
    }

    public OvRes.ResTemplate GetResTemplate(int key)
    {
        return ResTemplateData.GetItem<OvRes.ResTemplate>(key);
    }

    public OvRes.ResTips GetResTips(int key)
    {
        return ResTipsData.GetItem<OvRes.ResTips>(key);
    }

    public OvRes.ResTutorial GetResTutorial(int key)
    {
        return ResTutorialData.GetItem<OvRes.ResTutorial>(key);
    }

    public OvRes.ResVIP GetResVIP(int key)
    {
        return ResVIPData.GetItem<OvRes.ResVIP>(key);
    }

    public OvRes.ResWeapon GetResWeapon(int key)
    {
        return ResWeaponData.GetItem<OvRes.ResWeapon>(key);
    }

    public OvRes.ResWeaponLevel GetResWeaponLevel(int key)
    {
        return ResWeaponLevelData.GetItem<OvRes.ResWeaponLevel>(key);
    }

    public OvRes.ResWordForbid GetResWordForbid(int key)
    {
        return ResWordForbidData.GetItem<OvRes.ResWordForbid>(key);
    }

    public OvRes.ResWordLibrary GetResWordLibrary(int key)
    {
        return ResWordLibraryData.GetItem<OvRes.ResWordLibrary>(key);
    }

    /// <summary>
    /// RouletteChest lookups depend entirely on the patch bundle, because LoadResource does not
    /// fill this table.
    /// </summary>
    public OvRes.RouletteChest GetRouletteChest(int key)
    {
        return RouletteChestData.GetItem<OvRes.RouletteChest>(key);
    }

    public OvRes.TaskPara GetTaskPara(int key)
    {
        return TaskParaData.GetItem<OvRes.TaskPara>(key);
    }

    /// <summary>
    /// Reads WeaponData; the same key in ResWeapon is unrelated to this lookup.
    /// </summary>
    public OvRes.Weapon GetWeapon(int key)
    {
        return WeaponData.GetItem<OvRes.Weapon>(key);
    }

    public OvRes.WeaponLevel GetWeaponLevel(int key)
    {
        return WeaponLevelData.GetItem<OvRes.WeaponLevel>(key);
    }

    /// <summary>
    /// Presence checks against the same packages the getters read. A true result here and a
    /// following GetX call use the same field, as long as Load does not run in between and swap the
    /// package.
    /// </summary>
    public bool HasAwardItem(int key)
    {
        return AwardItemData.ContainsItem(key);
    }

    public bool HasChCondItem(int key)
    {
        return ChCondItemData.ContainsItem(key);
    }

    public bool HasChCondNode(int key)
    {
        return ChCondNodeData.ContainsItem(key);
    }

    public bool HasChestItem(int key)
    {
        return ChestItemData.ContainsItem(key);
    }

    public bool HasControlerRange(int key)
    {
        return ControlerRangeData.ContainsItem(key);
    }

    public bool HasHeroCompositeCondition(int key)
    {
        return HeroCompositeConditionData.ContainsItem(key);
    }

    public bool HasLotteryGroupItem(int key)
    {
        return LotteryGroupItemData.ContainsItem(key);
    }

    public bool HasLotteryItem(int key)
    {
        return LotteryItemData.ContainsItem(key);
    }

    public bool HasMapChestItem(int key)
    {
        return MapChestItemData.ContainsItem(key);
    }

    /// <summary>
    /// Checks MountData only; use HasResMount for the ResMount table.
    /// </summary>
    public bool HasMount(int key)
    {
        return MountData.ContainsItem(key);
    }

    public bool HasMountLevel(int key)
    {
        return MountLevelData.ContainsItem(key);
    }

    public bool HasOrnament(int key)
    {
        return OrnamentData.ContainsItem(key);
    }

    public bool HasOrnamentLevel(int key)
    {
        return OrnamentLevelData.ContainsItem(key);
    }

    public bool HasResActivityGroupType(int key)
    {
        return ResActivityGroupTypeData.ContainsItem(key);
    }

    public bool HasResAttrSkillLib(int key)
    {
        return ResAttrSkillLibData.ContainsItem(key);
    }

    public bool HasResAttrSkillRand(int key)
    {
        return ResAttrSkillRandData.ContainsItem(key);
    }

    public bool HasResAttrSkillRandGrp(int key)
    {
        return ResAttrSkillRandGrpData.ContainsItem(key);
    }

    public bool HasResBagExpand(int key)
    {
        return ResBagExpandData.ContainsItem(key);
    }

    public bool HasResBossMap(int key)
    {
        return ResBossMapData.ContainsItem(key);
    }

    public bool HasResBussinessMarket(int key)
    {
        return ResBussinessMarketData.ContainsItem(key);
    }

    public bool HasResChallengeCondInfo(int key)
    {
        return ResChallengeCondInfoData.ContainsItem(key);
    }

    public bool HasResChallengeTask(int key)
    {
        return ResChallengeTaskData.ContainsItem(key);
    }

    public bool HasResChallengeTitle(int key)
    {
        return ResChallengeTitleData.ContainsItem(key);
    }

    public bool HasResChapter(int key)
    {
        return ResChapterData.ContainsItem(key);
    }

    public bool HasResChapterVerify(int key)
    {
        return ResChapterVerifyData.ContainsItem(key);
    }

    public bool HasResCheckScore(int key)
    {
        return ResCheckScoreData.ContainsItem(key);
    }

    public bool HasResChest(int key)
    {
        return ResChestData.ContainsItem(key);
    }

    public bool HasResDiamondPurchase(int key)
    {
        return ResDiamondPurchaseData.ContainsItem(key);
    }

    public bool HasResFragment(int key)
    {
        return ResFragmentData.ContainsItem(key);
    }

    public bool HasResFriendRank(int key)
    {
        return ResFriendRankData.ContainsItem(key);
    }

    public bool HasResGoldPurchase(int key)
    {
        return ResGoldPurchaseData.ContainsItem(key);
    }

    public bool HasResGoodsShop(int key)
    {
        return ResGoodsShopData.ContainsItem(key);
    }

    public bool HasResGPELevel(int key)
    {
        return ResGPELevelData.ContainsItem(key);
    }

    public bool HasResGPEType(int key)
    {
        return ResGPETypeData.ContainsItem(key);
    }

    public bool HasResHandbookItem(int key)
    {
        return ResHandbookItemData.ContainsItem(key);
    }

    /// <summary>
    /// Answers for ResHeroData only; a key present in ResHeroNew does not make this return true.
    /// </summary>
    public bool HasResHero(int key)
    {
        return ResHeroData.ContainsItem(key);
    }

    public bool HasResHeroGrowthNew(int key)
    {
        return ResHeroGrowthNewData.ContainsItem(key);
    }

    public bool HasResHeroLevel(int key)
    {
        return ResHeroLevelData.ContainsItem(key);
    }

    public bool HasResHeroLevelNew(int key)
    {
        return ResHeroLevelNewData.ContainsItem(key);
    }

    public bool HasResHeroNew(int key)
    {
        return ResHeroNewData.ContainsItem(key);
    }

    public bool HasResHPPrice(int key)
    {
        return ResHPPriceData.ContainsItem(key);
    }

    public bool HasResInitItem(int key)
    {
        return ResInitItemData.ContainsItem(key);
    }

    public bool HasResItem(int key)
    {
        return ResItemData.ContainsItem(key);
    }

    public bool HasResItemJump(int key)
    {
        return ResItemJumpData.ContainsItem(key);
    }

    public bool HasResLevel(int key)
    {
        return ResLevelData.ContainsItem(key);
    }

    public bool HasResLiveness(int key)
    {
        return ResLivenessData.ContainsItem(key);
    }

    public bool HasResLottery(int key)
    {
        return ResLotteryData.ContainsItem(key);
    }

    public bool HasResLotteryBox(int key)
    {
        return ResLotteryBoxData.ContainsItem(key);
    }

    public bool HasResLotteryGroup(int key)
    {
        return ResLotteryGroupData.ContainsItem(key);
    }

    public bool HasResLotteryPet(int key)
    {
        return ResLotteryPetData.ContainsItem(key);
    }

    public bool HasResMap(int key)
    {
        return ResMapData.ContainsItem(key);
    }

    public bool HasResMapChapter(int key)
    {
        return ResMapChapterData.ContainsItem(key);
    }

    public bool HasResMapChapterHero(int key)
    {
        return ResMapChapterHeroData.ContainsItem(key);
    }

    public bool HasResMapHero(int key)
    {
        return ResMapHeroData.ContainsItem(key);
    }

    public bool HasResMonsterLevel(int key)
    {
        return ResMonsterLevelData.ContainsItem(key);
    }

    public bool HasResMonsterType(int key)
    {
        return ResMonsterTypeData.ContainsItem(key);
    }

    public bool HasResMount(int key)
    {
        return ResMountData.ContainsItem(key);
    }

    public bool HasResMountLevel(int key)
    {
        return ResMountLevelData.ContainsItem(key);
    }

    public bool HasResMysteryLimitTimeShop(int key)
    {
        return ResMysteryLimitTimeShopData.ContainsItem(key);
    }

    public bool HasResMysteryShop(int key)
    {
        return ResMysteryShopData.ContainsItem(key);
    }

    public bool HasResPet(int key)
    {
        return ResPetData.ContainsItem(key);
    }

    public bool HasResPetLevel(int key)
    {
        return ResPetLevelData.ContainsItem(key);
    }

    public bool HasResPetSkill(int key)
    {
        return ResPetSkillData.ContainsItem(key);
    }

    public bool HasResPetSkillLevel(int key)
    {
        return ResPetSkillLevelData.ContainsItem(key);
    }

    public bool HasResPlayerUpgrade(int key)
    {
        return ResPlayerUpgradeData.ContainsItem(key);
    }

    public bool HasResPVPGroundItem(int key)
    {
        return ResPVPGroundItemData.ContainsItem(key);
    }

    public bool HasResPVPLevelConfig(int key)
    {
        return ResPVPLevelConfigData.ContainsItem(key);
    }

    public bool HasResRobot(int key)
    {
        return ResRobotData.ContainsItem(key);
    }

    public bool HasResRoulette(int key)
    {
        return ResRouletteData.ContainsItem(key);
    }

    public bool HasResScore(int key)
    {
        return ResScoreData.ContainsItem(key);
    }

    public bool HasResSignAward(int key)
    {
        return ResSignAwardData.ContainsItem(key);
    }

    public bool HasResSkill(int key)
    {
        return ResSkillData.ContainsItem(key);
    }

    public bool HasResSuitSkill(int key)
    {
        return ResSuitSkillData.ContainsItem(key);
    }

    public bool HasResSysUnlock(int key)
    {
        return ResSysUnlockData.ContainsItem(key);
    }

    public bool HasResTaskAchieve(int key)
    {
        return ResTaskAchieveData.ContainsItem(key);
    }

    public bool HasResTaskActivity(int key)
    {
        return ResTaskActivityData.ContainsItem(key);
    }

    public bool HasResTaskDaily(int key)
    {
        return ResTaskDailyData.ContainsItem(key);
    }

    public bool HasResTaskMain(int key)
    {
        return ResTaskMainData.ContainsItem(key);
    }

    public bool HasResTemplate(int key)
    {
        return ResTemplateData.ContainsItem(key);
    }

    public bool HasResTips(int key)
    {
        return ResTipsData.ContainsItem(key);
    }

    public bool HasResTutorial(int key)
    {
        return ResTutorialData.ContainsItem(key);
    }

    public bool HasResVIP(int key)
    {
        return ResVIPData.ContainsItem(key);
    }

    public bool HasResWeapon(int key)
    {
        return ResWeaponData.ContainsItem(key);
    }

    public bool HasResWeaponLevel(int key)
    {
        return ResWeaponLevelData.ContainsItem(key);
    }

    public bool HasResWordForbid(int key)
    {
        return ResWordForbidData.ContainsItem(key);
    }

    public bool HasResWordLibrary(int key)
    {
        return ResWordLibraryData.ContainsItem(key);
    }

    /// <summary>
    /// This can be true only when the patch bundle provided a RouletteChest asset containing the
    /// key.
    /// </summary>
    public bool HasRouletteChest(int key)
    {
        return RouletteChestData.ContainsItem(key);
    }

    public bool HasTaskPara(int key)
    {
        return TaskParaData.ContainsItem(key);
    }

    /// <summary>
    /// Checks WeaponData, not ResWeaponData.
    /// </summary>
    public bool HasWeapon(int key)
    {
        return WeaponData.ContainsItem(key);
    }

    public bool HasWeaponLevel(int key)
    {
        return WeaponLevelData.ContainsItem(key);
    }

    /// <summary>
    /// Fills the container: built-in tables first, then any patched tables over them. The order
    /// matters. Running the bundle pass first would make LoadResource call its loader on the
    /// patched packages instead of the built-in ones. Example: with a bundle holding ResItem,
    /// ResItemData first loads item/ResItem, then is replaced by the bundle's package, and
    /// GetResItem reads only the bundle rows from then on.
    /// </summary>
    public void Load()
    {
        // Every table with a built-in path is loaded here, whether or not a patch replaces it
        // afterward.
        this.LoadResource();

        // With no PatchManager instance, the container keeps the built-in tables and the
        // bundle-only tables receive no rows.
        PatchManager inst = PatchManager.GetInstance();
        if (inst != null)
        {
            // The patch is looked up under the fixed key OvRes. A missing entry, or one without an
            // asset bundle, also leaves only the built-in tables in place.
            PatchManager.PatchItem item = inst.GetPatch("OvRes");
            if (item != null && item.assetBundle != null)
            {
                // Only reached when both the patch item and its bundle exist; the bundle is passed
                // on and unloaded inside LoadAssetBundle.
                LoadAssetBundle(item.assetBundle);
            }
        }
    }

    /// <summary>
    /// Turns every asset in the bundle into a table package and installs it by name. Example: a
    /// bundle with text assets ResItem and TaskPara yields two new packages. ResItemData is
    /// replaced, dropping the rows from item/ResItem, and TaskParaData gets its first loaded rows;
    /// all other fields keep what LoadResource gave them.
    /// </summary>
    private void LoadAssetBundle(AssetBundle assetBundle)
    {
        // Loads every asset in the bundle at once. The bundle is used only in this method and is
        // unloaded at its end.
        UnityEngine.Object[] objects = assetBundle.LoadAllAssets();

        foreach (UnityEngine.Object obj in objects)
        {
            // The direct cast requires every asset in the bundle to be a TextAsset. Any other type
            // throws InvalidCastException and stops the loop. Tables handled before it stay
            // swapped, later ones stay built-in, and the Unload call below is not reached.
            TextAsset textAsset = (TextAsset)obj;
            // A new package is built for each asset rather than loading into the existing field,
            // so a patched table holds only the rows from this asset and none of the built-in
            // ones.
            OvResPackage package = new OvResPackage();
            package.Load(textAsset);
            // The asset's name is used as the table key. If two assets share a name, the one
            // enumerated later wins, because each call simply reassigns the field.
            SetPackage(textAsset.name, package);
        }

        // Unload(false) frees the bundle's own data but keeps already loaded assets in memory, so
        // the TextAssets read above stay valid. After this call the bundle can no longer load
        // assets.
        assetBundle.Unload(false);
    }
}
