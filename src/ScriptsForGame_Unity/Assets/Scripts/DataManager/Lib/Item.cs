/*
 * WeaponItem builds a weapon's display and combat values from the weapon tables held in
 * PlayerEquipmentBag, finding the level row at startID + Level - 1.
 */
using UnityEngine;
using System.Collections.Generic;
using OvRes;

public class WeaponItem : BaseEquipmentItem
{
    #region data

    // current attack point
    public int attackPoint;

    // current attack frequency
    public int attackFrequency;

    // current attack scope
    public int attackScope;

    // attack point max value 
    public int curColorMaxAP;

    // critical probability
    public float criticalProbability;

    // skill id
    public List<uint> skillIDs;
    #endregion

    #region construction & init
    // construct not included in bag (for initialize TopHudMenu UI)
    internal WeaponItem(ResWeapon weapon)
        : base(weapon)
    {
        //根据武器ID 取得武器icon
        ResWeaponLevel resWeaponLevel = PlayerEquipmentBag.weaponLevelMap[this.startID];

        // Only the icon is set here, taken from the weapon's first level row.
        this.iconName = TdrHelper.ConvertTDRString(resWeaponLevel.szWeaponIcon);
    }

    // invoke in player weapon list
    public WeaponItem(int ID, uint Level, int seq = -1, uint exp = 0, uint SkillNum = 0, uint[] SkillIDs = null)
        : base((BaseEquipmentItem)PlayerEquipmentBag.weaponMap[ID])
    {
        // initialize
        this.ID = ID;
        this.Level = Level;
        this.seq = seq;
        this.experience = exp;

        this.skillIDs = new List<uint>();

        // SkillIDs must have at least SkillNum entries; null works only with SkillNum 0.
        for (uint i = 0; i < SkillNum; i++)
        {
            this.skillIDs.Add(SkillIDs[i]);
        }


        // Example: startID 2001 and Level 3 give level row 2003.
        this.levelID = PlayerEquipmentBag.weaponMap[ID].startID + (int)Level - 1;
        ResWeaponLevel weaponLevel = PlayerEquipmentBag.weaponLevelMap[this.levelID];
        this.attackPoint = weaponLevel.iAP;
        this.attackFrequency = weaponLevel.iAttackFreq;
        this.attackScope = weaponLevel.iAttackScope;
        this.viewLevel = weaponLevel.iViewLevel;
        this.iconName = TdrHelper.ConvertTDRString(weaponLevel.szWeaponIcon);
        DebugHelper.LogItemIcon(iconName);
        this.sellPrice = (int)weaponLevel.dwSellGold;
        this.criticalProbability = weaponLevel.fCritRate;

        // weapon color max attack pointer
        this.curColorMaxAP = PlayerEquipmentBag.weaponLevelMap[PlayerEquipmentBag.weaponMap[ID].startID + curColorMaxLevel - 1].iAP;
    }
    #endregion

    public static uint ConvertLevel(int id, int levelId)
    {
        // Inverse of the levelID formula: levelId 2003 with startID 2001 gives level 3.
        return (uint)(levelId + 1 - PlayerEquipmentBag.weaponMap[id].startID);
    }

}
