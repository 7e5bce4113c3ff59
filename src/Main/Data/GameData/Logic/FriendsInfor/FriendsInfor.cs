/*
 * Holds the leaderboard and profile data for one player, either the local player or a friend, plus
 * the week logic that picks which score to show. PlayerTime turns a seconds-since-1970 timestamp
 * into a UTC DateTime and a week-of-year number, which CheckWeekNum compares. FriendInforData is
 * filled from one of two sources. The player constructor and RefreshOwnself copy it from the live
 * PlayerCharacters and manager singletons. SetFriendInfor fills it from server share data by
 * unpacking a blob, and SetRankInfor from an already unpacked struct. Every fill path except
 * SetRankInfor ends in UpdateScore, which needs both PlayerTime fields set and derives viewScore
 * and scoreType, and FightAbility rates the four current Growth objects.
 */
using System;
using System.Text;
using UnityEngine;
using tsf4g_tdr_csharp;
using System.Globalization;

public class PlayerTime
{

    /// <summary>
    /// Treats time as seconds since 1 January 1970 and stores the raw value in timeInt64 before any
    /// adjustment. A value above DateTime.MaxValue.Ticks is replaced by 0, which maps to the epoch
    /// itself.
    /// </summary>
    public PlayerTime(long time)
    {

        timeInt64 = time;
        long maxValue = DateTime.MaxValue.Ticks;
        if (time > maxValue)
        {
            time = 0;
        }
        DateTime originalTime = new DateTime(1970, 1, 1);
        // One second is 10,000,000 ticks, so, for example, time 86400 becomes 2 January 1970 00:00
        // UTC.
        timeWholeInfor = new DateTime(originalTime.Ticks + (time * 10000000), DateTimeKind.Utc);
        CultureInfo myCI = CultureInfo.CurrentCulture;
        // The week number comes from the current culture's calendar, with weeks starting on Monday
        // and week 1 being the first week with at least four days in the year. On a Gregorian
        // calendar, 1 January 1970 was a Thursday, so it falls in week 1.
        timeInWeekNum = myCI.Calendar.GetWeekOfYear(timeWholeInfor, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        GameDebug.Log("timeInWeekNum" + timeInWeekNum);
    }

    /// <summary>
    /// Returns true when the two times have different week numbers and false when the numbers
    /// match; only timeInWeekNum is compared. Both arguments must be non-null.
    /// </summary>
    public static bool CheckWeekNum(PlayerTime curWeekNum, PlayerTime lastWeekNum)
    {
        if (curWeekNum.timeInWeekNum == lastWeekNum.timeInWeekNum)
        {
            return false;
        }
        return true;
    }
    public long timeInt64;
    public DateTime timeWholeInfor;
    public int timeInWeekNum;
}

public class FriendInforData
{
    /// <summary>
    /// Builds the local player's own entry. It copies profile, scores and times from player, the
    /// current hero, weapon, mount and ornament from PlayerBagManager, and story progress from the
    /// story mode manager. It registers itself as player.OwnerInfor before UpdateScore and
    /// player.RankScore run.
    /// </summary>
    public FriendInforData(PlayerCharacters player)
    {
        dwTitleId = DataManager.GetInstance().knightInstituteManager.PlayerInfo.title;
        isConvertFromPlayer = true;
        name = player.RoleName;
        avatarUrl = player.RoleAvatarUrl;
        uin = player.RoleullUin;
        curWeekMaxScore = player.CurWeekMaxScore;
        curWeekTime = player.CurWeekTime;
        lastWeekMaxScore = player.LastWeekMaxScore;
        lastWeekTime = player.LastWeekTime;
        level = player.RoleLevel;
        roleMaxDistance = player.RoleMaxDistance;
        historyMaxScore = player.HistoryMaxScore;
        Growth.PlayerBagManager bagMgr = Growth.PlayerBagManager.GetInstance();
        hero = bagMgr.currentHero;
        weapon = bagMgr.currentWeapon;
        mount = bagMgr.currentMount;
        ornament = bagMgr.currentOrnament;

        // Pet id and level are copied only when a pet is equipped; otherwise they keep their
        // previous values, which are 0 for a new object.
        if (player.PlayerBag.equipmentBag.PetBag.curPet != null)
        {
            iPetId = (int)player.PlayerBag.equipmentBag.PetBag.curPet.ID;
            wPetLvl = (int)player.PlayerBag.equipmentBag.PetBag.curPet.Level;
        }

        wGoldPrizeNum = player.GoldPrizeNum;
        wSilverPrizeNum = player.SilverPrizeNum;
        wCopperPrizeNum = player.CopperPrizeNum;
        dwMapCurChapterId = DataManager.GetInstance().storyModeManager.CurrentMaxLevelID;
        dwMapCurChapterId_H = DataManager.GetInstance().storyModeManager.HeroModeMaxLevelID;

        player.OwnerInfor = this;

        UpdateScore();

        player.RankScore();
    }

    /// <summary>
    /// Creates an empty entry for another player. FightAbility and UpdateScore need its Growth
    /// objects and times, which SetFriendInfor or SetRankInfor fill in.
    /// </summary>
    public FriendInforData()
    {
        isConvertFromPlayer = false;
    }

    public int RankNum
    {
        get
        {
            return rankNum;
        }
        set
        {
            rankNum = value;
        }
    }

    /// <summary>
    /// Computes a combat rating from the current hero, weapon, mount and ornament, all of which
    /// must be non-null. Low- and middle-tier hero skills add flat values, while high-tier skills
    /// add a fraction of the hero's base stat. Equipment skills scale their own item's stat. The
    /// attack and armour totals are weighted by 4, and HP counts once.
    /// </summary>
    public int FightAbility
    {
        get
        {
            float tmpAtk = 0;
            float tmpArm = 0;
            float tmpHP = 0;

            foreach (SkillObj sk in hero.skills)
            {
                switch (sk.EffectType)
                {
                    case SkillEffectType.ArmorLowLevel:
                    case SkillEffectType.ArmorMiddleLevel:
                        tmpArm += sk.SkillEffectValue;
                        break;
                    // High-tier skills multiply the base stat; for example, hero.armor 30 with a
                    // skill value of 0.2 adds 6.
                    case SkillEffectType.ArmorHighLevel:
                        tmpArm += hero.armor * sk.SkillEffectValue;
                        break;
                    case SkillEffectType.AttackLowLevel:
                    case SkillEffectType.AttackMiddleLevel:
                        tmpAtk += sk.SkillEffectValue;
                        break;
                    case SkillEffectType.AttackHighLevel:
                        tmpAtk += hero.attack * sk.SkillEffectValue;
                        break;
                    case SkillEffectType.HPLowLevel:
                    case SkillEffectType.HPMiddleLevel:
                        tmpHP += sk.SkillEffectValue;
                        break;
                    case SkillEffectType.HPHighLevel:
                        tmpHP += hero.HP * sk.SkillEffectValue;
                        break;
                    case SkillEffectType.LvbuAttack:
                        tmpAtk += sk.SkillEffectValue;
                        break;
                    case SkillEffectType.AurilHP:
                        tmpHP += sk.SkillEffectValue;
                        break;
                    default:
                        break;
                }
            }
            // Each equipment list is checked for one skill type only, which scales that item's own
            // stat; other skill types are ignored.
            foreach (EquipmentSkillObj sk in weapon.skills)
            {
                switch (sk.skillType)
                {
                    case EquipmentSkillObj.SkillType.WeaponAttackAdd:
                        tmpAtk += weapon.attack * sk.SkillValue;
                        break;
                    default:
                        break;
                }
            }
            foreach (EquipmentSkillObj sk in mount.skills)
            {
                switch (sk.skillType)
                {
                    case EquipmentSkillObj.SkillType.MountArmorAdd:
                        tmpArm += sk.SkillValue * mount.armor;
                        break;
                    default:
                        break;
                }
            }
            foreach (EquipmentSkillObj sk in ornament.skills)
            {
                switch (sk.skillType)
                {
                    case EquipmentSkillObj.SkillType.OrnamentHP:
                        tmpHP += ornament.HP * sk.SkillValue;
                        break;
                    default:
                        break;
                }
            }

            // Attack and armour bonuses are summed before a single floor. Example with no skills:
            // hero attack 100, weapon attack 50, hero armour 30, mount armour 20, ornament HP 200
            // and hero HP 500 give (100 + 50 + 0 + 30 + 20) * 4 + 200 + 500 + 0 = 1500.
            return (hero.attack + weapon.attack + Mathf.FloorToInt(tmpAtk + tmpArm) + hero.armor + mount.armor) * 4 + ornament.HP + hero.HP + Mathf.FloorToInt(tmpHP);


        }

    }

    /// <summary>
    /// Counts sendTimer down by unscaled frame time while its whole part is above zero, so counting
    /// stops once the value drops below 1 rather than at 0. For example, 1.2 with a 0.3 s frame
    /// becomes 0.9 and then stays there. Negative values are left alone.
    /// </summary>
    public void Update()
    {
        int tmpTimer = (int)sendTimer;
        if (tmpTimer > 0)
        {
            sendTimer -= Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// 用户名
    /// </summary>
    public string name;
    /// <summary>
    /// 头像url
    /// </summary>
    public string avatarUrl;
    /// <summary>
    /// （废弃）本周分数
    /// </summary>
    public int score;
    /// <summary>
    /// 玩家的微信Id
    /// </summary>
    public ulong uin;
    /// <summary>
    /// 玩家的头像
    /// </summary>
    public Texture profilePic = null;
    /// <summary>
    /// 排名
    /// </summary>
    public int rankNum;
    /// <summary>
    /// 上周排名
    /// </summary>
    public int lastWeekRankNum;
    /// <summary>
    /// 玩家的等级
    /// </summary>
    public uint level;
    /// <summary>
    /// 玩家的热更新头衔ID
    /// </summary>
    public int dwTitleId;
    /// <summary>
    /// 玩家是否是自己的数据
    /// </summary>
    public bool isConvertFromPlayer = false;
    /// <summary>
    /// 整个历史记录下来这个玩家的最大分数
    /// </summary>
    public uint historyMaxScore;

    /// <summary>
    /// 本周的最高成绩
    /// </summary>
    public uint curWeekMaxScore;

    /// <summary>
    /// 上周的最高成绩
    /// </summary>
    public uint lastWeekMaxScore;

    /// <summary>
    /// 分数类型， CurrentWeek此周分数， LastWeekScore上周分数，只在读取数据并显示分数时更新这个变量
    /// </summary>
    public string scoreType;
    /// <summary>
    /// 显示给玩家看的分数
    /// </summary>
    public string viewScore;
    /// <summary>
    /// 本周的最高分数对应的远东时间
    /// </summary>
    public PlayerTime curWeekTime;
    /// <summary>
    /// 上周的最高分数对应的远东时间
    /// </summary>
    public PlayerTime lastWeekTime;
    /// <summary>
    /// 玩家的最大游行距离
    /// </summary>
    public uint roleMaxDistance;

    /// <summary>
    /// 这个属性自己用的，自己跟踪这个数据的更新频率
    /// </summary>
    public float sendTimer;

    /// <summary>
    /// 玩家的英雄ID
    /// </summary>
    public int iHeroId;

    /// <summary>
    /// 玩家英雄的等级
    /// </summary>
    public int wHeroLvl;

    /// <summary>
    /// 玩家的坐骑ID
    /// </summary>
    public int iMountId;

    /// <summary>
    /// 玩家坐骑的等级
    /// </summary>
    public int wMountLvl;

    /// <summary>
    /// 玩家的武器ID
    /// </summary>
    public int iWeaponId;

    /// <summary>
    /// 玩家武器的等级
    /// </summary>
    public int wWeaponLvl;

    /// <summary>
    /// 玩家的宠物ID
    /// </summary>
    public int iPetId;

    /// <summary>
    /// 玩家宠物的等级
    /// </summary>
    public int wPetLvl;

    /// <summary>
    /// 玩家当前选中的英雄
    /// </summary>
    public Growth.Hero hero;

    /// <summary>
    /// 玩家当前选中的武器
    /// </summary>
    public Growth.Weapon weapon;

    /// <summary>
    /// 玩家当前选中的坐骑
    /// </summary>
    public Growth.Mount mount;

    /// <summary>
    /// 玩家当前选中的宠物
    /// </summary>
    public Growth.Ornament ornament;


    /// <summary>
    /// 玩家得到的金杯数
    /// </summary>
    public int wGoldPrizeNum;

    /// <summary>
    /// 玩家得到的银杯数
    /// </summary>
    public int wSilverPrizeNum;

    /// <summary>
    /// 玩家得到的铜杯数
    /// </summary>
    public int wCopperPrizeNum;
    /// <summary>
    /// 玩家游历当前最大章节
    /// </summary>
    public int dwMapCurChapterId;
    /// <summary>
    /// 玩家试炼当前最大章节
    /// </summary>
    public int dwMapCurChapterId_H;
    /// <summary>
    /// Defaults to true and is overwritten from the share data's byte, where 0 means false and any
    /// other value means true.
    /// </summary>
    public bool bHPSwitch = true;

    /// <summary>
    /// 得到自己的数据
    /// </summary>
    public void RefreshOwnself()
    {
        // Only an entry created from the local player can refresh; any other entry logs an error
        // and changes nothing.
        if (isConvertFromPlayer == false)
        {
            SocialPlatform.Logger.e("FriendInforData::RefreshOwnself: error call");
            return;
        }
        PlayerCharacters player = PlayerCharacters.Instance;
        // Does the same copying as the player constructor, but from PlayerCharacters.Instance and
        // without setting OwnerInfor. A NullReferenceException from any step is logged and
        // swallowed. Fields assigned before the exception keep their new values, and the rest keep
        // their old ones.
        try
        {
            dwTitleId = DataManager.GetInstance().knightInstituteManager.PlayerInfo.title;
            name = player.RoleName;
            avatarUrl = player.RoleAvatarUrl;
            uin = player.RoleullUin;
            curWeekMaxScore = player.CurWeekMaxScore;
            curWeekTime = player.CurWeekTime;
            lastWeekMaxScore = player.LastWeekMaxScore;
            lastWeekTime = player.LastWeekTime;
            level = player.RoleLevel;
            roleMaxDistance = player.RoleMaxDistance;
            historyMaxScore = player.HistoryMaxScore;
            Growth.PlayerBagManager bagMgr = Growth.PlayerBagManager.GetInstance();
            hero = bagMgr.currentHero;
            weapon = bagMgr.currentWeapon;
            mount = bagMgr.currentMount;
            ornament = bagMgr.currentOrnament;
            if (player.PlayerBag.equipmentBag.PetBag.curPet != null)
            {
                iPetId = (int)player.PlayerBag.equipmentBag.PetBag.curPet.ID;
                wPetLvl = (int)player.PlayerBag.equipmentBag.PetBag.curPet.Level;
            }
            wGoldPrizeNum = player.GoldPrizeNum;
            wSilverPrizeNum = player.SilverPrizeNum;
            wCopperPrizeNum = player.CopperPrizeNum;
            dwMapCurChapterId = DataManager.GetInstance().storyModeManager.CurrentMaxLevelID;
            dwMapCurChapterId_H = DataManager.GetInstance().storyModeManager.HeroModeMaxLevelID;
            UpdateScore();
            player.RankScore();
        }
        catch (System.NullReferenceException e)
        {
            SocialPlatform.Logger.e("FriendInforData::RefreshOwnself:" + e.Message);

        }


    }

    /// <summary>
    /// 调试用，最好删除
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Builds debug text with no separators between the parts, for example "   Name: AScore:
        // 10RankNum:3".
        return "   Name: " + name + "Score: " + score.ToString() + "RankNum:" + rankNum.ToString();
    }

    /// <summary>
    /// 把读回来的二进制数据转换成具体的客户端可以用的数据，并更新本地的缓存
    /// </summary>
    /// <param name="friendDataBlob"></param>
    public void SetFriendInfor(PKGMETA.DT_PLAYER_SHARE_DATA_BLOB friendDataBlob)
    {
#pragma warning disable
        // Logs the blob length together with the name held before this update.
        QFramework.Describer describer = BDebug.Describe(string.Format("buffLen {0}", friendDataBlob.iLen));
        describer.write(string.Format("name {0}", name));
        describer.end();


        PKGMETA.DT_PLAYER_SHARE_DATA playerData = new PKGMETA.DT_PLAYER_SHARE_DATA();
        // The buffer is as long as szData, but only the first iLen bytes are copied into it, so
        // the rest stay zero. An iLen larger than szData.Length makes BlockCopy throw.
        byte[] bufByte = new byte[friendDataBlob.szData.Length];
        System.Buffer.BlockCopy(friendDataBlob.szData, 0, bufByte, 0, friendDataBlob.iLen);
        int offset = 0;

        // TDR unpacks from offset 0 over the whole buffer. Only TDR_NO_ERROR changes any field;
        // any other result is just logged.
        TdrError.ErrorType result = playerData.unpack(ref bufByte, bufByte.Length, ref offset);
        if (result == TdrError.ErrorType.TDR_NO_ERROR)
        {
            // Name and avatar URL are decoded as UTF-8 from raw byte arrays.
            name = System.Text.Encoding.UTF8.GetString(playerData.szName);
            avatarUrl = System.Text.Encoding.UTF8.GetString(playerData.szPic);
            uin = playerData.ullUin;

            curWeekMaxScore = playerData.dwCurScore;
            curWeekTime = new PlayerTime((long)playerData.ullCurScoreTime);
            lastWeekMaxScore = playerData.dwLastScore;
            lastWeekTime = new PlayerTime((long)playerData.ullCurScoreTime);
            historyMaxScore = playerData.dwHistoryMaxScore;
            dwTitleId = (int)playerData.dwTitleId - 105;
            bHPSwitch = playerData.bHPSwitch == 0 ? false : true;
            // The entry counts as the local player's own when its uin equals the local role's uin,
            // which lets RefreshOwnself work on it.
            isConvertFromPlayer = playerData.ullUin == PlayerCharacters.Instance.RoleullUin;

            iHeroId = (int)playerData.iHeroId;
            wHeroLvl = (int)playerData.wHeroLvl;
            iWeaponId = (int)playerData.iWeaponId;
            wWeaponLvl = (int)playerData.wWeaponLvl;
            iMountId = (int)playerData.dwHorseId;
            wMountLvl = (int)playerData.wHorseLvl;
            iPetId = (int)playerData.iPetId;
            wPetLvl = (int)playerData.wPetLvl;
            wGoldPrizeNum = (int)playerData.wGoldPrizeNum;
            wSilverPrizeNum = (int)playerData.wSilverPrizeNum;
            wCopperPrizeNum = (int)playerData.wCopperPrizeNum;
            dwMapCurChapterId = (int)playerData.dwMapCurChapterId;
            dwMapCurChapterId_H = (int)playerData.dwMapCurChapterId_H;

            // Growth objects are rebuilt from the nested hero, weapon, mount and trinket records
            // through their factory methods, so FightAbility can run on a friend's data.
            hero = Growth.Hero.GetHero((int)playerData.stCurHero.dwSeq,(int)playerData.stCurHero.dwId, playerData.stCurHero.iLevel,playerData.stCurHero.iStarLevel, playerData.stCurHero.iColorGrade);
            weapon = Growth.Weapon.GetWeapon((int)playerData.stCurWeapon.dwSeq,(int)playerData.stCurWeapon.dwId, playerData.stCurWeapon.iLevel, (int)playerData.stCurWeapon.dwExp, playerData.stCurWeapon.bSkillNum, playerData.stCurWeapon.skilList);
            mount = Growth.Mount.GetMount((int)playerData.stCurMount.dwSeq,(int)playerData.stCurMount.dwId, playerData.stCurMount.iLevel, (int)playerData.stCurMount.dwExp, playerData.stCurMount.bSkillNum, playerData.stCurMount.skilList);
            ornament = Growth.Ornament.GetOrnament((int)playerData.stCurTrinket.dwSeq,(int)playerData.stCurTrinket.dwId, playerData.stCurTrinket.iLevel, (int)playerData.stCurTrinket.dwExp, playerData.stCurTrinket.bSkillNum, playerData.stCurTrinket.skilList);

            // Recomputes viewScore and scoreType from the PlayerTime values just built.
            UpdateScore();
        }
        else
        {
            GameDebug.Log("TdrError" + result);

        }
    }

    /// <summary>
    /// 特殊函数，现在还不知道具体的使用要求，可以忽略 DT_PLAYER_SHARE_DATA
    /// </summary>
    /// <param name="shareData"></param>
    public void SetRankInfor(PKGMETA.DT_PLAYER_SHARE_DATA shareData)
    {
        // Fills the same fields from an already unpacked share record. Ids and levels are read
        // from the nested equipment records, and the pet comes from stCurPet. UpdateScore is not
        // called, so viewScore and scoreType stay as they were.
        name = System.Text.Encoding.UTF8.GetString(shareData.szName);
        avatarUrl = System.Text.Encoding.UTF8.GetString(shareData.szPic);
        uin = shareData.ullUin;

        curWeekMaxScore = shareData.dwCurScore;
        curWeekTime = new PlayerTime((long)shareData.ullCurScoreTime);
        lastWeekMaxScore = shareData.dwLastScore;
        lastWeekTime = new PlayerTime((long)shareData.ullCurScoreTime);
        historyMaxScore = shareData.dwHistoryMaxScore;
        dwTitleId = (int)shareData.dwTitleId - 105;
        bHPSwitch = shareData.bHPSwitch == 0 ? false : true;
        isConvertFromPlayer = shareData.ullUin == PlayerCharacters.Instance.RoleullUin;

        iHeroId = (int)shareData.stCurHero.dwId;
        wHeroLvl = (int)shareData.stCurHero.iLevel;
        iWeaponId = (int)shareData.stCurWeapon.dwId;
        wWeaponLvl = (int)shareData.stCurWeapon.iLevel;
        iMountId = (int)shareData.stCurMount.dwId;
        wMountLvl = (int)shareData.stCurMount.iLevel;
        iPetId = (int)shareData.stCurPet.dwId;
        wPetLvl = (int)shareData.stCurPet.iLevel;
        wGoldPrizeNum = (int)shareData.wGoldPrizeNum;
        wSilverPrizeNum = (int)shareData.wSilverPrizeNum;
        wCopperPrizeNum = (int)shareData.wCopperPrizeNum;
        dwMapCurChapterId = (int)shareData.dwMapCurChapterId;
        dwMapCurChapterId_H = (int)shareData.dwMapCurChapterId_H;

        hero = Growth.Hero.GetHero((int)shareData.stCurHero.dwSeq, (int)shareData.stCurHero.dwId, shareData.stCurHero.iLevel, shareData.stCurHero.iStarLevel, shareData.stCurHero.iColorGrade);
        weapon = Growth.Weapon.GetWeapon((int)shareData.stCurWeapon.dwSeq, (int)shareData.stCurWeapon.dwId, shareData.stCurWeapon.iLevel, (int)shareData.stCurWeapon.dwExp, shareData.stCurWeapon.bSkillNum, shareData.stCurWeapon.skilList);
        mount = Growth.Mount.GetMount((int)shareData.stCurMount.dwSeq, (int)shareData.stCurMount.dwId, shareData.stCurMount.iLevel, (int)shareData.stCurMount.dwExp, shareData.stCurMount.bSkillNum, shareData.stCurMount.skilList);
        ornament = Growth.Ornament.GetOrnament((int)shareData.stCurTrinket.dwSeq, (int)shareData.stCurTrinket.dwId, shareData.stCurTrinket.iLevel, (int)shareData.stCurTrinket.dwExp, shareData.stCurTrinket.bSkillNum, shareData.stCurTrinket.skilList);

    }

    /// <summary>
    /// 更新分数
    /// 如果查到上周的时间发现是上上周，则更新上周分数
    /// 如果这周没有分数，则显示成上周分数
    /// 否则强制复制成这周的分数
    /// </summary>
    public void UpdateScore()
    {
        // When the two stored times fall in different weeks and the last-week time is nonzero, a
        // nonzero current-week score is copied into lastWeekMaxScore.
        if (PlayerTime.CheckWeekNum(curWeekTime, lastWeekTime))
        {
            if (curWeekMaxScore != 0 && lastWeekTime.timeInt64 != 0)
            {
                lastWeekMaxScore = curWeekMaxScore;
            }

        }

        // A zero current score shows the last-week score after a prefix label and sets scoreType
        // to "LastWeekScore"; for example, current 0 and last 350 shows the prefix followed by
        // 350. Otherwise the current score is shown alone and scoreType is empty.
        if (curWeekMaxScore == 0)
        {
            viewScore = "上周分数:" + lastWeekMaxScore.ToString();
            scoreType = "LastWeekScore";
        }
        else
        {
            viewScore = curWeekMaxScore.ToString();
            scoreType = string.Empty;
        }
    }

}
