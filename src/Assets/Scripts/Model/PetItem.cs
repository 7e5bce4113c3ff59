/*
 * Builds pet values from the pet tables and orders pets by color. The internal constructor sets a
 * template's icon from its first level row and copies its skill group. The public constructor
 * gives an owned pet a copy of the template's skill list and level values from row startID + Level
 * - 1. petColor comes from the resource container's quality, so it stays None when DataManager or
 * its container is missing. CompareTo sorts pets by that color.
 */
using System;
using System.Collections.Generic;
using OvRes;

public class PetItem : BaseEquipmentItem, IComparable
{
    public enum PetColor
    {
        None = 0,
        White = 1,
        Green = 2,
        Blue = 3,
        Purple = 4
    }
    public uint maxSpeed;
    public uint attackPoint;
    public uint armor;
    public uint DP;
    public PetColor petColor;
    public List<uint> skillIDs;

    internal PetItem(ResPet pet)
        : base(pet)
    {
        ResPetLevel resPetLevel = PlayerEquipmentBag.petLevelMap[startID];
        iconName = TdrHelper.ConvertTDRString(resPetLevel.szPetIcon);
        skillIDs = new List<uint>();
        // Copies only the first dwSkillGroupNum entries of SkillGroup.
        for (uint i = 0; i < pet.dwSkillGroupNum; i++)
        {
            skillIDs.Add(pet.SkillGroup[i]);
        }
    }

    public PetItem(int ID, uint Level, int seq = -1, uint exp = 0, uint SkillNum = 0, uint[] SkillIDs = null)
        : base(PlayerEquipmentBag.petMap[ID])
    {
        this.ID = ID;
        this.Level = Level;
        this.seq = seq;
        experience = exp;

        // A copy of the template's list, so changes to it leave the shared template untouched.
        skillIDs = new List<uint>(PlayerEquipmentBag.petMap[ID].skillIDs);

        levelID = PlayerEquipmentBag.petMap[ID].startID + (int)Level - 1;
        ResPetLevel petLevelMapTemp = PlayerEquipmentBag.petLevelMap[levelID];
        viewLevel = petLevelMapTemp.iShowLevel;
        scoreScale = petLevelMapTemp.dwScoreScale;
        iconName = TdrHelper.ConvertTDRString(petLevelMapTemp.szPetIcon);
        DebugHelper.LogItemIcon(iconName);
        sellPrice = (int)petLevelMapTemp.dwSellPrice;	
        if (DataManager.GetInstance() != null && DataManager.GetInstance().resContainer != null )
        {
            ResPet petMapTemp = DataManager.GetInstance().resContainer.GetResPet(ID);
            petColor = (PetColor)petMapTemp.iQuality;
        }
    }

    public static uint ConvertLevel(int id, int levelId)
    {
        return (uint)(levelId + 1 - PlayerEquipmentBag.petMap[id].startID);
    }

    #region IComparable接口的实现代码

    /// <summary>
    /// A higher color sorts later, so a Purple pet against a Blue one gives 1. A null or
    /// non-PetItem argument raises NullReferenceException, which is rethrown as a plain Exception
    /// carrying only the message.
    /// </summary>
    public int CompareTo(Object obj)
    {
        int ret = 0;
        try
        {
            PetItem pet = obj as PetItem;
            if (petColor > pet.petColor)
                ret = 1;
            else if (petColor < pet.petColor)
                ret = -1;
            else
                ret = 0;
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }

        return ret;
    }

    #endregion
}
