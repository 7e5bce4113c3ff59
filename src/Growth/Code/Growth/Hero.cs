/*
 * Models heroes, their per-level and per-color data rows, and a container of owned heroes keyed by
 * sequence number. A Hero stores only seq, ID, level, experience, color and star, and reads
 * everything else from resource rows through DataManager: a base row by ID, a level row at
 * levelStartSearchIndex + level - 1, and a growth row at colorStartSrearchIndex + color - 1.
 * Setting level or color reloads the matching row. Derived stats combine the level row, the growth
 * row and star growth rates. Missing rows throw ArgumentException, which the static GetHero
 * factory catches and turns into null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OvRes;
using DG.Tweening;
using PKGMETA;

namespace Growth
{
    public class Hero
    {
        /// <summary>
        /// Sequence number, used by HeroContainer as its dictionary key, so two heroes with the
        /// same seq replace each other there.
        /// </summary>
        public int seq;
        public int ID;
        /// <summary>
        /// HeroContainer.CurrentSeq sets this on the selected hero and clears it on the previously
        /// selected one.
        /// </summary>
        public bool isCurrent = false;

        /// <summary>
        /// Upper bound for CurrentStar and GetSoulNumber; starInfoMap holds keys 1 to 5, so
        /// GrowthRate throws for any star above 5.
        /// </summary>
        public int maxStar = 5;
        /// <summary>
        /// Cap for CurrentColor; the color setter clamps to it and stops auto-promoting once it is
        /// reached.
        /// </summary>
        public HeroColor maxColor = HeroColor.Purple;

        private int currentStar;
        /// <summary>
        /// Starts at 1, so a constructor call with level 1 does not trigger the setter's load, and
        /// heroLevelInfo stays null until LevelInfo loads it lazily.
        /// </summary>
        private int currentLevel = 1;
        private int currentExp;
        /// <summary>
        /// Defaults to 0, which is not a HeroColor member, so any nonzero color passed to the
        /// constructor differs from it and loads the growth row.
        /// </summary>
        private HeroColor currentColor;

        private HeroBaseInfo heroBaseInfo;
        private HeroLevelInfo heroLevelInfo;
        private HeroGrowthInfo heroGrowthInfo;

        /// <summary>
        /// Order matters: level is set before color because the color setter compares the growth
        /// row's level cap against CurrentLevel.
        /// </summary>
        protected Hero(int seq, int ID, int level, int star, int color)
        {
            this.seq = seq;
            this.ID = ID;
            this.CurrentLevel = level;
            this.CurrentColor = (HeroColor)color;
            this.CurrentStar = star;
        }

        public UISoundManager.KnightType UIZSoundKnightType { get { return (UISoundManager.KnightType)ID; } }

        public int CurrentStar
        {
            get
            {
                return currentStar;
            }
            set
            {
                // Clamped to the range from originalStar to maxStar; with originalStar 2,
                // assigning 1 stores 2 and assigning 7 stores 5.
                currentStar = Mathf.Clamp(value, BaseInfo.originalStar, maxStar);
            }
        }

        public int CurrentExp
        {
            get
            {
                return currentExp;
            }
            set
            {
                // The raw value is kept even when it passes the next threshold; only the level
                // moves.
                currentExp = value;
                // Levels up one step at a time while exp covers the accumulated gold on the next
                // level's row, stopping at the color's level cap or the base max level. Example:
                // at level 3 with next-row gold 500 and exp 800, level becomes 4, then the loop
                // rechecks against level 5's row.
                while (currentExp >= NextLevelGold && !isMaxLevel && currentLevel < maxLevel)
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
                // Skips reloading the row when the level is unchanged.
                if (currentLevel != value)
                {
                    // Clamped to BaseInfo.maxLevel; the row loaded is levelStartSearchIndex +
                    // level - 1, so start 1000 and level 5 read row 1004.
                    currentLevel = Mathf.Min(value, maxLevel);
                    // Reuses an existing HeroLevelInfo object when present, refreshing its fields
                    // in place.
                    if (heroLevelInfo == null)
                    {
                        heroLevelInfo = new HeroLevelInfo(BaseInfo.levelStartSearchIndex + currentLevel - 1);
                    }
                    else
                    {
                        heroLevelInfo.ReadData(BaseInfo.levelStartSearchIndex + currentLevel - 1);
                    }
                }
            }
        }
        public HeroColor CurrentColor
        {
            get
            {
                return currentColor;
            }
            set
            {
                if (currentColor != value)
                {
                    // Clamped to maxColor before the growth row at colorStartSrearchIndex + color
                    // - 1 is loaded, so start 200 and Blue (3) read row 202.
                    currentColor = (HeroColor)Mathf.Min((int)value, (int)maxColor);
                    if (heroGrowthInfo == null)
                    {
                        heroGrowthInfo = new HeroGrowthInfo(BaseInfo.colorStartSrearchIndex + (int)currentColor - 1);
                    }
                    else
                    {
                        heroGrowthInfo = new HeroGrowthInfo(BaseInfo.colorStartSrearchIndex + (int)currentColor - 1);
                    }
                    // If the current level already exceeds this color's level cap, the color steps
                    // up again, recursing through this setter until the cap covers the level or
                    // maxColor is reached. Example: level 35 with a White cap of 20 and a Green
                    // cap of 40 ends at Green.
                    if (heroGrowthInfo.maxLevelByColor < CurrentLevel && currentColor < maxColor)
                    {
                        CurrentColor++;
                    }
                }
            }
        }


        public string heroName { get { return BaseInfo.heroName; } }
        public string describe { get { return BaseInfo.describe; } }
        public string iconSpriteName { get { return GrowthInfo.iconSpriteName; } }
        public string modelName { get { return GrowthInfo.modelName; } }

        public int quality { get { return BaseInfo.quality; } }
        public int maxLevel { get { return BaseInfo.maxLevel; } }
        /// <summary>
        /// Level cap of the current color, as opposed to maxLevel from the base row.
        /// </summary>
        public int CurrentMaxLevel { get { return GrowthInfo.maxLevelByColor; } }

        /// <summary>
        /// Soulstones needed for the next star: the table value for star + 1 minus the value for
        /// the current star. GetSoulNumber clamps to maxStar, so at max star this is 0; table
        /// values 20 at star 2 and 50 at star 3 give 30 at star 2.
        /// </summary>
        public int SoulstoneNumber { get { return GetSoulNumber(CurrentStar + 1) - GetSoulNumber(currentStar); } }
        public TinyMaterialData SoulStone { get { return new TinyMaterialData(BaseInfo.soulStoneID, SoulstoneNumber); } }
        public float hpGrowthRate { get { return GrowthRate(CurrentStar, HERO_STAR_GROWTH_TYPE.HERO_STAR_GROWTH_HP); } }
        public float attackGrowthRate { get { return GrowthRate(CurrentStar, HERO_STAR_GROWTH_TYPE.HERO_STAR_GROWTH_ATTACK); } }
        public float armorGrowthRate { get { return GrowthRate(CurrentStar, HERO_STAR_GROWTH_TYPE.HERO_STAR_GROWTH_DEFEND); } }

        public int exp { get { return CurrentExp; } }
        /// <summary>
        /// Accumulated gold on the next level's row, used by CurrentExp as its level-up threshold;
        /// 0 at or above maxLevel.
        /// </summary>
        public int NextLevelGold
        {
            get
            {
                if (currentLevel >= maxLevel)
                {
                    return 0;
                }
                return GetGold(currentLevel + 1);
            }
        }
        public Dictionary<int, StarInfo> StarInfo { get { return BaseInfo.starInfoMap; } }

        /// <summary>
        /// Stat = floor(star growth rate × level row stat + growth row bonus); rate 1.25, level
        /// attack 101 and color bonus 10 give floor(136.25) = 136. armor and HP use the same
        /// formula.
        /// </summary>
        public int attack { get { return Mathf.FloorToInt(attackGrowthRate * LevelInfo.attack + GrowthInfo.attack); } }
        public int armor { get { return Mathf.FloorToInt(armorGrowthRate * LevelInfo.armor + GrowthInfo.armor); } }
        public int HP { get { return Mathf.FloorToInt(hpGrowthRate * LevelInfo.HP + GrowthInfo.HP); } }
        public float HPLossRate { get { return LevelInfo.HPLossRate; } }

        /// <summary>
        /// Compares against the color's cap, not maxLevel, so this is true whenever the hero must
        /// change color before leveling further.
        /// </summary>
        public bool isMaxLevel { get { return currentLevel == GrowthInfo.maxLevelByColor; } }
        public bool isMaxColor { get { return CurrentColor == maxColor; } }
        public bool isMaxStar { get { return CurrentStar == maxStar; } }
        public List<TinyMaterialData> upgradeMatarials { get { return GrowthInfo.materials; } }
        public string JumpInfo { get { return BaseInfo.jumpInfo; } }

        /// <summary>
        /// Builds fresh SkillObj instances on each read: one per color from White up to
        /// CurrentColor, each from its skill ID in colorSkillMap, with the grade effect set from
        /// the current color.
        /// </summary>
        public List<SkillObj> skills
        {
            get
            {
                List<SkillObj> objs = new List<SkillObj>();
                for (int i = 1; i <= (int)CurrentColor; i++)
                {
                    Skill temp = new Skill(BaseInfo.colorSkillMap[(HeroColor)i]);
                    temp.SkillObj.SetGradeEffect(CurrentColor, isMaxColor);
                    objs.Add(temp.SkillObj);
                }
                return objs;
            }
        }
        /// <summary>
        /// Same as skills but covers every color up to maxColor, including colors not yet reached.
        /// </summary>
        public List<SkillObj> allSkills
        {
            get
            {
                List<SkillObj> objs = new List<SkillObj>();
                for (int i = 1; i <= (int)maxColor; i++)
                {
                    Skill temp = new Skill(BaseInfo.colorSkillMap[(HeroColor)i]);
                    temp.SkillObj.SetGradeEffect(CurrentColor, isMaxColor);
                    objs.Add(temp.SkillObj);
                }
                return objs;
            }
        }
        /// <summary>
        /// Skill of the current color; the colorSkillMap lookup throws KeyNotFoundException if
        /// CurrentColor is not one of the four mapped colors.
        /// </summary>
        public SkillObj lastUnlockSkill
        {
            get
            {
                return new Skill(BaseInfo.colorSkillMap[this.CurrentColor]).SkillObj;
            }
        }

        /// <summary>
        /// Lazily loads the base row for ID on first access; throws ArgumentException if the ID has
        /// no row.
        /// </summary>
        private HeroBaseInfo BaseInfo
        {
            get
            {
                if (heroBaseInfo == null)
                {
                    heroBaseInfo = new HeroBaseInfo(ID);
                }
                return heroBaseInfo;
            }
        }
        /// <summary>
        /// Lazily loads the level row for CurrentLevel when the level setter has not already done
        /// so.
        /// </summary>
        private HeroLevelInfo LevelInfo
        {
            get
            {
                if (heroLevelInfo == null)
                {
                    if (BaseInfo == null)
                    {
                        return null;
                    }
                    heroLevelInfo = new HeroLevelInfo(BaseInfo.levelStartSearchIndex + CurrentLevel - 1);
                }
                return heroLevelInfo;
            }
        }
        /// <summary>
        /// When no color has been set, this loads the row at colorStartSrearchIndex, the same row
        /// the color setter uses for White.
        /// </summary>
        private HeroGrowthInfo GrowthInfo
        {
            get
            {
                if (heroGrowthInfo == null)
                {
                    heroGrowthInfo = new HeroGrowthInfo(BaseInfo.colorStartSrearchIndex);
                }
                return heroGrowthInfo;
            }
        }

        /// <summary>
        /// Values start at 1; row indices subtract 1 from the value, and the skill loops run from 1
        /// up to the color's value.
        /// </summary>
        public enum HeroColor
        {
            White = 1,
            Green = 2,
            Blue = 3,
            Purple = 4
        }

        /*static construction*/

        public static Hero GetHero(int seq, int ID, int level, int star, int color)
        {
            // Any exception from loading rows, such as a missing base, level or growth row, is
            // logged and turned into a null result, so callers must check for null.
            try
            {
                return new Hero(seq, ID, level, star, color);
            }
            catch (System.Exception ex)
            {
                GameDebug.LogException(ex);
                return null;
            }
        }
        public static Hero GetHero(uint seq, uint ID, uint level, uint star, uint color)
        {
            // Casts each unsigned argument to int before delegating.
            return GetHero((int)seq, (int)ID, (int)level, (int)star, (int)color);
        }
        public static Hero GetHeroByLevelID(int levelID)
        {
            // The level row is read outside GetHero's try, so an unknown levelID throws here
            // instead of returning null. The hero starts at star 1, which the setter raises to
            // originalStar, and at White.
            HeroLevelInfo lvlInfo = new HeroLevelInfo(levelID);
            return GetHero(0, lvlInfo.heroID, lvlInfo.level, 1, 1);
        }
        public Hero Clone()
        {
            // Copies seq, ID, level, star and color into a new instance through GetHero;
            // experience and isCurrent are not carried over.
            return GetHero(seq, ID, currentLevel, CurrentStar, (int)CurrentColor);
        }

        /// <summary>
        /// Returns the color's Chinese name, optionally wrapped in a bracketed hex color tag and a
        /// closing [-] tag; an unlisted color yields an empty string.
        /// </summary>
        public static string GetColorString(HeroColor color, bool colorful = false)
        {
            string str = string.Empty;
            switch (color)
            {
                case HeroColor.White:
                    str = "白色";
                    if (colorful)
                    {
                        str = "[ffffff]" + str + "[-]";
                    }
                    break;
                case HeroColor.Green:
                    str = "绿色";
                    if (colorful)
                    {
                        str = "[00ff00]" + str + "[-]";
                    }
                    break;
                case HeroColor.Blue:
                    str = "蓝色";
                    if (colorful)
                    {
                        str = "[0000ff]" + str + "[-]";
                    }
                    break;
                case HeroColor.Purple:
                    str = "紫色";
                    if (colorful)
                    {
                        str = "[00ffff]" + str + "[-]";
                    }
                    break;
            }
            return str;
        }

        public int GetGold(int destLevel)
        {
            // Levels below 1 cost nothing; otherwise the result is the accumulated gold on the
            // level row for destLevel, which throws if that row is missing.
            if (destLevel < 1)
            {
                return 0;
            }
            HeroLevelInfo temp = new HeroLevelInfo(BaseInfo.levelStartSearchIndex + destLevel - 1);
            return temp.accumulateGold;
        }
        public int GetSoulNumber(int destStar)
        {
            // Stars above maxStar are clamped down, but stars below 1 have no entry and throw
            // ArgumentException.
            destStar = Mathf.Min(maxStar, destStar);
            if (BaseInfo.starInfoMap.ContainsKey(destStar))
            {
                return BaseInfo.starInfoMap[destStar].soulStoneNumber;
            }
            throw new ArgumentException("invalid star!");
        }
        public float GrowthRate(int destStar, PKGMETA.HERO_STAR_GROWTH_TYPE type)
        {
            // Starts at 1.0 and adds the growth rate of each star from 1 to destStar whose type
            // matches or is ALL. Example: star rates of 0.1 HP, 0.2 ALL and 0.15 attack give an HP
            // rate of 1.3 at star 3. A missing star key throws.
            float rate = 1.0f;
            for (int index = 1; index <= destStar; index++)
            {
                if (BaseInfo.starInfoMap.ContainsKey(index))
                {
                    if (BaseInfo.starInfoMap[index].rateType == type || BaseInfo.starInfoMap[index].rateType == HERO_STAR_GROWTH_TYPE.HERO_STAR_GROWTH_ALL)
                    {
                        rate += BaseInfo.starInfoMap[index].growthRate;
                    }
                }
                else
                {
                    throw new ArgumentException("invalid star!" + destStar);
                }
            }
            return rate;
        }

    }
    /// <summary>
    /// Per-star values from the base row: soulstone count, which stat the star boosts, and the
    /// growth rate it adds.
    /// </summary>
    public struct StarInfo
    {
        public int soulStoneNumber;
        public HERO_STAR_GROWTH_TYPE rateType;
        public float growthRate;
        public StarInfo(int number, int type, float rate)
        {
            soulStoneNumber = number;
            rateType = (HERO_STAR_GROWTH_TYPE)type;
            growthRate = rate;
        }
    }
    /// <summary>
    /// Base row for one hero, holding the start indices to which Hero adds level and color offsets.
    /// </summary>
    public class HeroBaseInfo
    {
        public string heroName;
        public string describe;
        public string iconSpriteName;
        public string modelName;
        public int quality;
        public int levelStartSearchIndex;
        public int colorStartSrearchIndex;
        public int maxLevel;
        public int soulStoneID;
        public int originalStar;
        public string jumpInfo;
        public Dictionary<int, StarInfo> starInfoMap;
        public Dictionary<Hero.HeroColor, int> colorSkillMap;

        public HeroBaseInfo(int ID)
        {
            ReadData(ID);
        }
        /// <summary>
        /// Throws ArgumentException when the ID has no row. Star 1 gets a fixed soulstone count of
        /// 0, the stars map to keys 1 to 5, and rates are converted from double through their
        /// string form.
        /// </summary>
        public void ReadData(int ID)
        {
            if (!DataManager.GetInstance().resContainer.HasResHeroNew(ID))
            {
                throw new ArgumentException("HeroBase Invalide ID" + ID);
            }
            OvRes.ResHeroNew temp = DataManager.GetInstance().resContainer.GetResHeroNew(ID);
            heroName = TdrHelper.ConvertTDRString(temp.szHeroName);
            describe = TdrHelper.ConvertTDRString(temp.szDesc);
            iconSpriteName = TdrHelper.ConvertTDRString(temp.szIcon);
            modelName = TdrHelper.ConvertTDRString(temp.szModule);
            quality = temp.wQuality;
            levelStartSearchIndex = temp.wStartID;
            colorStartSrearchIndex = temp.wGrowthConfID;
            maxLevel = temp.wMaxLvl;
            soulStoneID = temp.wSoulstoneID;
            originalStar = temp.bInitStarLvl;
            jumpInfo = TdrHelper.ConvertTDRString(temp.szJump);
            starInfoMap = new Dictionary<int, StarInfo>();
            starInfoMap.Add(1, new StarInfo(0, temp.bStarType1, float.Parse(temp.dStarRate1.ToString())));
            starInfoMap.Add(2, new StarInfo((int)temp.wStarLvl2, temp.bStarType2, float.Parse(temp.dStarRate2.ToString())));
            starInfoMap.Add(3, new StarInfo((int)temp.wStarLvl3, temp.bStarType3, float.Parse(temp.dStarRate3.ToString())));
            starInfoMap.Add(4, new StarInfo((int)temp.wStarLvl4, temp.bStarType4, float.Parse(temp.dStarRate4.ToString())));
            starInfoMap.Add(5, new StarInfo((int)temp.wStarLvl5, temp.bStarType5, float.Parse(temp.dStarRate5.ToString())));
            // Maps each of the four colors to its skill ID, which Hero's skill properties read.
            colorSkillMap = new Dictionary<Hero.HeroColor, int>();
            colorSkillMap.Add(Hero.HeroColor.White, (int)temp.wWhiteSkillID);
            colorSkillMap.Add(Hero.HeroColor.Green, (int)temp.wGreenSkillID);
            colorSkillMap.Add(Hero.HeroColor.Blue, (int)temp.wBlueSkillID);
            colorSkillMap.Add(Hero.HeroColor.Purple, (int)temp.wPurpleSkillID);
        }

    }
    /// <summary>
    /// One level row: the stats for a given level plus the accumulated gold that Hero uses as its
    /// experience threshold.
    /// </summary>
    public class HeroLevelInfo
    {
        public int level;
        public int heroID;
        public int accumulateGold;
        public int attack;
        public int armor;
        public int HP;
        public float HPLossRate;


        public HeroLevelInfo(int searchIndex)
        {
            ReadData(searchIndex);
        }
        /// <summary>
        /// Throws ArgumentException for an unknown index; Hero calls this again to refresh an
        /// existing object when the level changes.
        /// </summary>
        public void ReadData(int searchIndex)
        {
            if (!DataManager.GetInstance().resContainer.HasResHeroLevelNew(searchIndex))
            {
                throw new ArgumentException("HeroLevel Invalide ID:" + searchIndex);
            }
            OvRes.ResHeroLevelNew temp = DataManager.GetInstance().resContainer.GetResHeroLevelNew(searchIndex);
            this.level = temp.iLevel;
            this.heroID = temp.iHeroID;
            this.accumulateGold = (int)temp.dwGold;
            this.attack = (int)temp.dwAD;
            this.armor = (int)temp.dwDF;
            this.HP = (int)temp.dwHP;
            this.HPLossRate = float.Parse(temp.dEnergyLoss.ToString());
        }
    }
    /// <summary>
    /// One growth row for a hero at a color: flat stat bonuses, display assets and the level cap
    /// for that color.
    /// </summary>
    public class HeroGrowthInfo
    {
        public int heroID;
        public string iconSpriteName;
        public string modelName;
        public Hero.HeroColor color;
        public int maxLevelByColor;
        public List<TinyMaterialData> materials;

        public int attack;
        public int armor;
        public int HP;


        public HeroGrowthInfo(int ID)
        {
            ReadData(ID);
        }
        public void ReadData(int ID)
        {
            if (!DataManager.GetInstance().resContainer.HasResHeroGrowthNew(ID))
            {
                throw new ArgumentException("HeroGrowth Invalide ID:" + ID);
            }
            OvRes.ResHeroGrowthNew temp = DataManager.GetInstance().resContainer.GetResHeroGrowthNew(ID);
            this.heroID = temp.iHeroID;
            this.color = (Hero.HeroColor)temp.bCurColor;
            this.iconSpriteName = TdrHelper.ConvertTDRString(temp.szIcon);
            this.modelName = TdrHelper.ConvertTDRString(temp.szModule);
            this.attack = (int)temp.dwAddAD;
            this.armor = (int)temp.dwAddDF;
            this.HP = (int)temp.dwAddHP;
            this.maxLevelByColor = temp.iLvlForColorUp;
            // Holds a single material entry, built from the row's first material fields.
            this.materials = new List<TinyMaterialData>();
            this.materials.Add(new TinyMaterialData(temp.wMaterialID1, (int)temp.wMaterialNum1));
        }
    }

    /// <summary>
    /// Collection of heroes keyed by seq, with one selected current hero and a list of heroes
    /// flagged as new.
    /// </summary>
    public class HeroContainer
    {
        /// <summary>
        /// -1 means no hero is selected, and Current then returns null.
        /// </summary>
        private int currentSeq = -1;
        private Dictionary<int, Hero> _map;
        private List<Hero> _newTemps;

        public HeroContainer() { }

        private Dictionary<int, Hero> map
        {
            get
            {
                if (_map == null)
                {
                    _map = new Dictionary<int, Hero>();
                }
                return _map;
            }
        }

        private List<Hero> newTemp
        {
            get
            {
                if (_newTemps == null)
                {
                    _newTemps = new List<Hero>();
                }
                return _newTemps;
            }
        }

        public Hero this[int seq]
        {
            get
            {
                if (map.ContainsKey(seq))
                {
                    return map[seq];
                }
                return null;
            }
            // Replaces any hero at this key; the stored key comes from value.seq, not from the
            // index argument.
            set
            {
                if (map.ContainsKey(seq))
                {
                    Remove(seq);
                }
                Add(value);
            }
        }

        public int CurrentSeq
        {
            get
            {
                return currentSeq;
            }
            // Throws ArgumentException for a seq that is not in the map. Otherwise clears
            // isCurrent on the previous hero, if it is still present, and sets it on the new one.
            set
            {
                if (map.ContainsKey(value))
                {
                    if (map.ContainsKey(currentSeq))
                    {
                        map[currentSeq].isCurrent = false;
                    }
                    currentSeq = value;
                    map[currentSeq].isCurrent = true;
                }
                else
                {
                    throw new ArgumentException("HeroContainer- invalid seq: " + value);
                }
            }
        }
        public Hero Current
        {
            get
            {
                return this[currentSeq];
            }
            set
            {
                // Selection goes by the hero's seq, so the hero must already be in the container.
                CurrentSeq = value.seq;
            }
        }
        public int Count { get { return map.Count; } }

        public bool ContainsSeq(int seq)
        {
            return map.ContainsKey(seq);
        }
        public bool ContainsHero(Hero hero)
        {
            return map.ContainsValue(hero);
        }
        /// <summary>
        /// Linear scan, because the map is keyed by seq rather than by ID.
        /// </summary>
        public bool ContainsID(int ID)
        {
            foreach (KeyValuePair<int, Hero> kv in map)
            {
                if (kv.Value.ID == ID)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// When several heroes share an ID, returns the first one in the dictionary's enumeration
        /// order.
        /// </summary>
        public Hero GetByID(int ID)
        {
            foreach (KeyValuePair<int, Hero> kv in map)
            {
                if (kv.Value.ID == ID)
                {
                    return this[kv.Value.seq];
                }
            }
            return null;
        }

        public void Add(Hero hero)
        {
            // Overwrites any hero already stored under the same seq.
            map[hero.seq] = hero;
        }
        public void Remove(int seq)
        {
            if (map.ContainsKey(seq))
            {
                map.Remove(seq);
            }
        }
        public void Remove(Hero hero)
        {
            Remove(hero.seq);
        }
        public void Clear()
        {
            map.Clear();
        }
        /// <summary>
        /// Returns a sorted copy and leaves the map unchanged.
        /// </summary>
        public List<Hero> ToList(Comparison<Hero> comparison)
        {
            List<Hero> temp = new List<Hero>(map.Values);
            temp.Sort(comparison);
            return temp;
        }

        /// <summary>
        /// Returns a snapshot and empties the new list, so each new hero is reported once.
        /// </summary>
        public List<Hero> GetNewList()
        {
            List<Hero> temp = new List<Hero>(newTemp);
            newTemp.Clear();
            return temp;
        }
        /// <summary>
        /// Consumes the flag: a hero reported as new here is removed from the list, so a second
        /// call returns false.
        /// </summary>
        public bool IsNew(Hero hero)
        {
            if (newTemp.Contains(hero))
            {
                newTemp.Remove(hero);
                return true;
            }
            return false;
        }
    }
}
