/*
 * Builds one skill's numbers from game data rows and adds them to a shared dictionary of effects
 * keyed by type. An object comes either from an OvRes.ResSkill row or from a suit-skill row looked
 * up by ID. A ResSkill row supplies five tiers of value, description, trigger rate, interval,
 * recovery rate and duration. A suit-skill row supplies only value and description tiers.
 * SetGradeEffect copies one tier into the cur* fields by grade color or max level, and
 * PushSkillEffect then merges those values into the dictionary. The suit constructors set the
 * grade themselves, while the ResSkill constructor leaves it to the caller.
 */
using UnityEngine;

public class SkillObj
{
    /// <summary>
    /// Accumulated effect for one SkillEffectType as filled by PushSkillEffect. Its value is summed
    /// across pushes, while the other numbers and the description are overwritten by the latest
    /// push.
    /// </summary>
    public class SkillEffectValeUnit
    {
        internal float value;
        internal float triggerRate;
        internal float interval;
        internal float recoveryRate;
        internal float duration;
        internal float startSkillTime;
        internal string curEffectDesc;

        public SkillEffectValeUnit()
        {
            this.value = 0f;
            this.triggerRate = 0f;
            this.interval = 0f;
            this.recoveryRate = 0f;
            this.duration = 0f;
            // startSkillTime starts at float.MinValue rather than 0; every other field starts at
            // zero or an empty string.
            this.startSkillTime = float.MinValue;
            this.curEffectDesc = string.Empty;
        }
    }

    /// <summary>
    /// suitID is assigned only by InitSuitSkill, so objects built from a ResSkill keep 0.
    /// </summary>
    public int suitID;
    public string name;
    public string icon;
    public string suitName;
    public string desc;
    public string suitDesc;

    public BaseEquipmentItem.GradeColor curColor;
    /// <summary>
    /// Tier tables: suffixes 1 to 4 hold the white, green, blue and purple entries and Top holds
    /// the max-level entry, as the ResSkill constructor fills them. SetGradeEffect copies one tier
    /// into the cur* fields.
    /// </summary>
    public float effectValue1;
    public float effectValue2;
    public float effectValue3;
    public float effectValue4;
    public float effectValueTop;
    public string effectDesc1;
    public string effectDesc2;
    public string effectDesc3;
    public string effectDesc4;
    public string effectDescTop;

    public float triggerRate1;
    public float triggerRate2;
    public float triggerRate3;
    public float triggerRate4;
    public float triggerRateTop;

    public float interval1;
    public float interval2;
    public float interval3;
    public float interval4;
    public float intervalTop;

    public float recoveryRate1;
    public float recoveryRate2;
    public float recoveryRate3;
    public float recoveryRate4;
    public float recoveryRateTop;

    public float duration1;
    public float duration2;
    public float duration3;
    public float duration4;
    public float durationTop;

    public float skillHasEffect;

    /// <summary>
    /// The current tier chosen by SetGradeEffect; these stay zero, and the description null, until
    /// a grade is set.
    /// </summary>
    private SkillEffectType effectType;
    private float curEffectValue;
    public string curEffectDesc;
    private float curtriggerRate;
    private float curInterval;
    private float curRecoveryRate;
    private float curDuration;
    /// <summary>
    /// resSkill is set only by the ResSkill constructor and resSuitSkill only by InitSuitSkill.
    /// Clone uses a non-null resSkill to tell the two kinds apart.
    /// </summary>
    private OvRes.ResSkill resSkill;

    private OvRes.ResSuitSkill resSuitSkill;

    /// <summary>
    /// Checked by PushSkillEffect, which logs when this is false but still pushes.
    /// </summary>
    private bool hasSetGrade = false;

    /// <summary>
    /// Copies every tier of every stat from the row, casting each to float, and maps the row's
    /// skill ID to an effect type. No grade is chosen here, so SetGradeEffect must be called before
    /// the Skill* properties or PushSkillEffect carry tier values.
    /// </summary>
    public SkillObj(OvRes.ResSkill skill)
    {
        this.resSkill = skill;
        this.name = TdrHelper.ConvertTDRString(this.resSkill.szName);
        this.icon = TdrHelper.ConvertTDRString(this.resSkill.szIconID);
        this.desc = TdrHelper.ConvertTDRString(this.resSkill.szDesc);

        this.effectType = GetSkillEffectTypeByID(resSkill);
        this.effectValue1 = (float)resSkill.dWhiteVal;
        this.effectValue2 = (float)resSkill.dGreenVal;
        this.effectValue3 = (float)resSkill.dBlueVal;
        this.effectValue4 = (float)resSkill.dPurpleVal;
        this.effectValueTop = (float)resSkill.dMaxVal;
        this.effectDesc1 = TdrHelper.ConvertTDRString(resSkill.szDesc1);
        this.effectDesc2 = TdrHelper.ConvertTDRString(resSkill.szDesc2);
        this.effectDesc3 = TdrHelper.ConvertTDRString(resSkill.szDesc3);
        this.effectDesc4 = TdrHelper.ConvertTDRString(resSkill.szDesc4);
        this.effectDescTop = TdrHelper.ConvertTDRString(resSkill.szDesc5);
        this.triggerRate1 = (float)resSkill.dWhiteTriggerRate;
        this.triggerRate2 = (float)resSkill.dGreenTriggerRate;
        this.triggerRate3 = (float)resSkill.dBlueTriggerRate;
        this.triggerRate4 = (float)resSkill.dPurpTriggerRate;
        this.triggerRateTop = (float)resSkill.dMAXTriggerRate;

        this.interval1 = (float)resSkill.dWhiteInterval;
        this.interval2 = (float)resSkill.dGreenInterval;
        this.interval3 = (float)resSkill.dBlueInterval;
        this.interval4 = (float)resSkill.dPurpInterval;
        this.intervalTop = (float)resSkill.dMAXInterval;

        this.recoveryRate1 = (float)resSkill.dWhiteRecoveryRate;
        this.recoveryRate2 = (float)resSkill.dGreenRecoveryRate;
        this.recoveryRate3 = (float)resSkill.dBlueRecoveryRate;
        this.recoveryRate4 = (float)resSkill.dPurpRecoveryRate;
        this.recoveryRateTop = (float)resSkill.dMAXRecoveryRate;

        this.duration1 = (float)resSkill.dWhiteDuration;
        this.duration2 = (float)resSkill.dGreenDuration;
        this.duration3 = (float)resSkill.dBlueDuration;
        this.duration4 = (float)resSkill.dPurpDuration;
        this.durationTop = (float)resSkill.dMAXDuration;
    }

    /// <summary>
    /// use it please test it first
    /// </summary>
    public SkillObj(HeroItem curHero, WeaponItem curWeapon, MountItem curMount)
    {
        // If the three items cannot form a suit, the constructor logs and returns, leaving every
        // field at its default and hasSetGrade false.
        if (!TestCanSuit(curHero, curWeapon, curMount))
        {
            GameDebug.LogError("suit fail, please test first");
            return;
        }

        InitSuitSkill(curHero.suitSkillID);

        // The suit tier is the lowest of the three grade numbers, cast straight to GradeColor:
        // grades 4, 2 and 5 give 2.
        int grade = Mathf.Min(new int[] { curHero.gradeNum, curWeapon.gradeNum, curMount.gradeNum });

        // Max level needs all three items at max level; a single item below it drops the suit back
        // to its color tier.
        bool isMaxLevel = curHero.IsMaxLevel() && curWeapon.IsMaxLevel() && curMount.IsMaxLevel();
        SetGradeEffect((BaseEquipmentItem.GradeColor)grade, isMaxLevel);
    }

    /// <summary>
    /// use it after suipSkillID test
    /// </summary>
    public SkillObj(int suitSkillID, BaseEquipmentItem.GradeColor gradeColor, bool isMaxLevel)
    {
        // An ID of 0 is logged but not rejected. InitSuitSkill then either finds a map entry or
        // logs and leaves the data fields unset, and SetGradeEffect still runs.
        if (suitSkillID == 0)
        {
            GameDebug.LogError("suitSkillID == 0");
        }

        InitSuitSkill(suitSkillID);
        SetGradeEffect(gradeColor, isMaxLevel);
    }

    /// <summary>
    /// Set once from the skill or suit-skill ID; PushSkillEffect uses it as the dictionary key.
    /// </summary>
    public SkillEffectType EffectType
    {
        get
        {
            return this.effectType;
        }
    }

    /// <summary>
    /// 获取当前的技能效果
    /// </summary>
    public float SkillEffectValue
    {
        // Returns the tier value chosen by the last SetGradeEffect call, or 0 before any call.
        get
        {
            return this.curEffectValue;
        }
    }

    /// <summary>
    /// 获取当前的技能效果
    /// </summary>
    public float SkillTriggerRate
    {
        get
        {
            return this.curtriggerRate;
        }
    }

    /// <summary>
    /// 获取当前的技能效果
    /// </summary>
    public float SkillInterval
    {
        get
        {
            return this.curInterval;
        }
    }

    /// <summary>
    /// 获取当前的技能效果
    /// </summary>
    public float SkillRecoveryRate
    {
        get
        {
            return this.curRecoveryRate;
        }
    }

    /// <summary>
    /// 获取当前的技能效果
    /// </summary>
    public float SkillDuration
    {
        get
        {
            return this.curDuration;
        }
    }

    /// <summary>
    /// 测试是否能幸运加成
    /// </summary>
    public static bool TestCanSuit(HeroItem curHero, WeaponItem curWeapon, MountItem curMount)
    {
        // True only when all three items are present, share the same non-zero suitSkillID, and the
        // lowest of their grade numbers is at least 2. For example, grades 3, 2 and 6 pass, while
        // 3, 1 and 6 fail.
        if (curHero == null || curWeapon == null || curMount == null)
        {
            return false;
        }

        if (curHero.suitSkillID == curWeapon.suitSkillID &&
            curHero.suitSkillID == curMount.suitSkillID &&
            curHero.suitSkillID != 0)
        {
            int grade = Mathf.Min(new int[] { curHero.gradeNum, curWeapon.gradeNum, curMount.gradeNum });
            if (grade < 2)
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Maps hero colors onto grade colors, using the top sub-grade for blue and purple and falling
    /// back to white for any other color. The GradeColor overload then does the work.
    /// </summary>
    public void SetGradeEffect(Growth.Hero.HeroColor color, bool isMaxLevel)
    {
        switch (color)
        {
            case Growth.Hero.HeroColor.White:
                this.SetGradeEffect(BaseEquipmentItem.GradeColor.White_Grade, isMaxLevel);
                break;
            case Growth.Hero.HeroColor.Green:
                this.SetGradeEffect(BaseEquipmentItem.GradeColor.Green_Grade, isMaxLevel);
                break;
            case Growth.Hero.HeroColor.Blue:
                this.SetGradeEffect(BaseEquipmentItem.GradeColor.Blue_Grade3, isMaxLevel);
                break;
            case Growth.Hero.HeroColor.Purple:
                this.SetGradeEffect(BaseEquipmentItem.GradeColor.Purple_Grade3, isMaxLevel);
                break;
            default:
                this.SetGradeEffect(BaseEquipmentItem.GradeColor.White_Grade, isMaxLevel);
                break;
        }
    }

    public void SetGradeEffect(BaseEquipmentItem.GradeColor color, bool isMaxLevel)
    {
        // Max level overrides the color: all six values come from the Top tier whatever color is
        // passed.
        if (isMaxLevel)
        {
            this.curEffectValue = this.effectValueTop;
            this.curEffectDesc = this.effectDescTop;
            this.curtriggerRate = this.triggerRateTop;
            this.curInterval = this.intervalTop;
            this.curRecoveryRate = this.recoveryRateTop;
            this.curDuration = this.durationTop;
        }
        else
        {
            // Every blue sub-grade shares tier 3 and every purple sub-grade shares tier 4. An
            // unlisted color logs and falls back to tier 1.
            switch (color)
            {
                case BaseEquipmentItem.GradeColor.White_Grade:
                    this.curEffectValue = this.effectValue1;
                    this.curEffectDesc = this.effectDesc1;
                    this.curtriggerRate = this.triggerRate1;
                    this.curInterval = this.interval1;
                    this.curRecoveryRate = this.recoveryRate1;
                    this.curDuration = this.duration1;
                    break;
                case BaseEquipmentItem.GradeColor.Green_Grade:
                    this.curEffectValue = this.effectValue2;
                    this.curEffectDesc = this.effectDesc2;
                    this.curtriggerRate = this.triggerRate2;
                    this.curInterval = this.interval2;
                    this.curRecoveryRate = this.recoveryRate2;
                    this.curDuration = this.duration2;
                    break;
                case BaseEquipmentItem.GradeColor.Blue_Grade:
                case BaseEquipmentItem.GradeColor.Blue_Grade1:
                case BaseEquipmentItem.GradeColor.Blue_Grade2:
                case BaseEquipmentItem.GradeColor.Blue_Grade3:
                    this.curEffectValue = this.effectValue3;
                    this.curEffectDesc = this.effectDesc3;
                    this.curtriggerRate = this.triggerRate3;
                    this.curInterval = this.interval3;
                    this.curRecoveryRate = this.recoveryRate3;
                    this.curDuration = this.duration3;
                    break;
                case BaseEquipmentItem.GradeColor.Purple_Grade:
                case BaseEquipmentItem.GradeColor.Purple_Grade1:
                case BaseEquipmentItem.GradeColor.Purple_Grade2:
                case BaseEquipmentItem.GradeColor.Purple_Grade3:
                    this.curEffectValue = this.effectValue4;
                    this.curEffectDesc = this.effectDesc4;
                    this.curtriggerRate = this.triggerRate4;
                    this.curInterval = this.interval4;
                    this.curRecoveryRate = this.recoveryRate4;
                    this.curDuration = this.duration4;
                    break;
                default:
                    this.curEffectValue = this.effectValue1;
                    this.curEffectDesc = this.effectDesc1;
                    this.curtriggerRate = this.triggerRate1;
                    this.curInterval = this.interval1;
                    this.curRecoveryRate = this.recoveryRate1;
                    this.curDuration = this.duration1;
                    GameDebug.LogError("unknown color");
                    break;
            }
        }

        // curColor keeps the color passed in, even when max level chose the Top tier.
        this.curColor = color;
        this.hasSetGrade = true;
    }

    /// <summary>
    /// Merges this skill's current tier into the dictionary under its effect type, creating the
    /// entry if it is missing. Values from several skills of the same type add up: pushes of 0.1
    /// and 0.2 leave value 0.3. Trigger rate, interval, recovery rate and duration take the last
    /// pusher's numbers.
    /// </summary>
    public void PushSkillEffect(System.Collections.Generic.Dictionary<SkillEffectType, SkillObj.SkillEffectValeUnit> skillEffects)
    {
        // Without a grade, the push still goes ahead and adds zeros.
        if (!hasSetGrade)
        {
            GameDebug.LogError("you must set Grade before use");
        }

        // A null dictionary only produces a warning, and nothing is added.
        if (skillEffects == null)
        {
            GameDebug.LogWarning("PushSkillEffect : skillEffects == null");
            return;
        }

        if (!skillEffects.ContainsKey(effectType))
        {
            SkillObj.SkillEffectValeUnit newData = new SkillObj.SkillEffectValeUnit();
            skillEffects.Add(effectType, newData);
        }

        switch (effectType)
        {
            // A revive-strength skill also forces a RebirthHPScale entry whose value is set to 1
            // rather than added to, so repeated pushes keep it at 1. This branch leaves the
            // entry's description unchanged.
            case SkillEffectType.ReviveStrengthScale:
                if (!skillEffects.ContainsKey(SkillEffectType.RebirthHPScale))
                {
                    skillEffects.Add(SkillEffectType.RebirthHPScale, new SkillObj.SkillEffectValeUnit());
                }
                skillEffects[SkillEffectType.RebirthHPScale].value = 1f;
                skillEffects[effectType].value += curEffectValue;
                skillEffects[effectType].triggerRate = curtriggerRate;
                skillEffects[effectType].interval = curInterval;
                skillEffects[effectType].recoveryRate = this.curRecoveryRate;
                skillEffects[effectType].duration = this.curDuration;
                break;
            default:
                skillEffects[effectType].value += curEffectValue;
                skillEffects[effectType].triggerRate = curtriggerRate;
                skillEffects[effectType].interval = curInterval;
                skillEffects[effectType].recoveryRate = this.curRecoveryRate;
                skillEffects[effectType].duration = this.curDuration;
                skillEffects[effectType].curEffectDesc = this.curEffectDesc;
                break;
        }
    }

    /// <summary>
    /// Only ResSkill-based objects can be cloned, and the copy is rebuilt from the row. Its grade
    /// is therefore not carried over, so SetGradeEffect must be called again on the clone.
    /// Suit-skill objects log and yield null.
    /// </summary>
    public SkillObj Clone()
    {
        if (resSkill != null)
        {
            return new SkillObj(this.resSkill);
        }

        GameDebug.LogError("try to clone suitSkill");

        return null;
    }

    /// <summary>
    /// Fills names and texts from the suit-skill map entry. Only the green, blue, purple and Top
    /// value and description tiers are filled. The white tier and every trigger rate, interval,
    /// recovery rate and duration keep their defaults, so a white grade gives 0. An unknown ID logs
    /// and returns before any field changes.
    /// </summary>
    private void InitSuitSkill(int suitSkillID)
    {
        if (!PlayerEquipmentBag.suitSkillMap.ContainsKey(suitSkillID))
        {
            GameDebug.LogError("unknown suitSkillID");
            return;
        }

        resSuitSkill = PlayerEquipmentBag.suitSkillMap[suitSkillID];
        suitID = resSuitSkill.iID;
        this.name = TdrHelper.ConvertTDRString(resSuitSkill.szSkillName);
        this.icon = TdrHelper.ConvertTDRString(resSuitSkill.szIcon);
        this.suitName = TdrHelper.ConvertTDRString(resSuitSkill.szSuitName);
        this.desc = TdrHelper.ConvertTDRString(resSuitSkill.szSkillDesc);
        this.suitDesc = TdrHelper.ConvertTDRString(resSuitSkill.szDesc);

        this.effectType = GetSkillEffectTypeByID(resSuitSkill);
        this.effectValue2 = resSuitSkill.fPrimary;
        this.effectValue3 = resSuitSkill.fIntermediate;
        this.effectValue4 = resSuitSkill.fSenior;
        this.effectValueTop = resSuitSkill.fTop;
        this.effectDesc2 = TdrHelper.ConvertTDRString(resSuitSkill.szDesc1);
        this.effectDesc3 = TdrHelper.ConvertTDRString(resSuitSkill.szDesc2);
        this.effectDesc4 = TdrHelper.ConvertTDRString(resSuitSkill.szDesc3);
        this.effectDescTop = TdrHelper.ConvertTDRString(resSuitSkill.szDesc4);
    }

    /// <summary>
    /// IDs 1 to 18 map through the switch. IDs 0 and 19 to 23 hit the switch default, while 24 to
    /// 26, negatives and anything above 54 reach the final return; all of these log and yield
    /// AddMagnetTime. IDs 27 to 54 are cast directly to SkillEffectType.
    /// </summary>
    private SkillEffectType GetSkillEffectTypeByID(OvRes.ResSkill skill)
    {
        if (skill.iSkillID >= 0 && skill.iSkillID <= 23)
        {
            switch (skill.iSkillID)
            {
                case 1:
                    return SkillEffectType.AddMagnetTime;
                case 2:
                    return SkillEffectType.AddBoostDamageScale;
                case 3:
                    return SkillEffectType.AddBoostTime;
                case 4:
                    return SkillEffectType.AddedEnergyDropScale;
                case 5:
                    return SkillEffectType.GetEnergyAfterkillScale;
                case 6:
                    return SkillEffectType.GetEnergyAfterDamagedScale;
                case 7:
                    return SkillEffectType.RebirthHPScale;
                case 8:
                    return SkillEffectType.IgnoreArmorScale;
                case 9:
                    return SkillEffectType.IgnoreDamageScale;
                case 10:
                    return SkillEffectType.DropCoinTime;
                case 11:
                    return SkillEffectType.StunProbability;
                case 12:
                    return SkillEffectType.DropFlyCoinProbability;
                case 13:
                    return SkillEffectType.InvisibleTime;
                case 14:
                    return SkillEffectType.BleedTime;
                case 15:
                    return SkillEffectType.DropFlyEnergyProbability;
                case 16:
                    return SkillEffectType.HealScale;
                case 17:
                    return SkillEffectType.APStrengthTime;
                case 18:
                    return SkillEffectType.MountTreadScale;
                default:
                    GameDebug.LogError("unknown skill id");
                    return SkillEffectType.AddMagnetTime;
            }
        }
        else if (skill.iSkillID >= 27 && skill.iSkillID < 55)
        {
            return (SkillEffectType)skill.iSkillID;
        }
        GameDebug.LogError("unknown skill id");

        return SkillEffectType.AddMagnetTime;
    }

    /// <summary>
    /// Suit IDs 1 to 6 each have a fixed effect type; any other ID logs and yields
    /// GainMoreCoinScale.
    /// </summary>
    private SkillEffectType GetSkillEffectTypeByID(OvRes.ResSuitSkill suitSkill)
    {
        switch (suitSkill.iID)
        {
            case 1:
                return SkillEffectType.GainMoreCoinScale;
            case 2:
                return SkillEffectType.AddSkillDamageScale;
            case 3:
                return SkillEffectType.ManualBoostCost;
            case 4:
                return SkillEffectType.MagicalBall;
            case 5:
                return SkillEffectType.ReviveStrengthScale;
            case 6:
                return SkillEffectType.AddHP;
            default:
                GameDebug.LogError("unknown skill id");
                break;
        }

        return SkillEffectType.GainMoreCoinScale;
    }
}
