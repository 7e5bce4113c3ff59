/*
 * Builds mount values from the mount tables. The internal constructor gives a template its icon
 * from the first level row, if that row exists. The public constructor fills an owned mount from
 * the row startID + Level - 1 and copies the first SkillNum skill IDs. ConvertLevel turns a level
 * row ID back into a level number.
 */
using System.Collections.Generic;
using OvRes;

public class MountItem : BaseEquipmentItem
{
    public uint maxSpeed;
    public uint attackPoint;
    public uint armor;
    public float dodgeProbability;
    public uint curColorMaxAP;
    public List<uint> skillIDs;

    internal MountItem(ResMount mount)
        : base(mount)
    {
        if (PlayerEquipmentBag.mountLevelMap.ContainsKey(startID))
        {
            ResMountLevel mountLevelMapTemp = PlayerEquipmentBag.mountLevelMap[startID];
            iconName = TdrHelper.ConvertTDRString(mountLevelMapTemp.szMountIcon);
        }
    }

    public MountItem(int ID, uint Level, int seq = -1, uint exp = 0, uint SkillNum = 0, uint[] SkillIDs = null)
        : base(PlayerEquipmentBag.mountMap[ID])
    {
        DebugHelper.LogForMaxViewLevel(itemName + "mount init blueBeginLevel" + blueBeginLevel);
        this.ID = ID;
        this.Level = Level;
        this.seq = seq;
        experience = exp;

        skillIDs = new List<uint>();
        // SkillIDs must hold at least SkillNum entries; with the default arguments no skills are
        // copied.
        for (uint i = 0; i < SkillNum; i++)
        {
            skillIDs.Add(SkillIDs[i]);
        }

        levelID = PlayerEquipmentBag.mountMap[ID].startID + (int)Level - 1;
        ResMountLevel mountLevelMapTemp = PlayerEquipmentBag.mountLevelMap[levelID];
        viewLevel = mountLevelMapTemp.iShowLevel;
        armor = mountLevelMapTemp.dwArmor;
        dodgeProbability = mountLevelMapTemp.fDodge;
        iconName = TdrHelper.ConvertTDRString(mountLevelMapTemp.szMountIcon);
        DebugHelper.LogItemIcon(iconName);
        sellPrice = (int)mountLevelMapTemp.dwSellPrice;
        // curColorMaxAP is the dwNAP of the row for curColorMaxLevel, which comes from the base
        // class.
        curColorMaxAP = PlayerEquipmentBag.mountLevelMap[PlayerEquipmentBag.mountMap[ID].startID + curColorMaxLevel - 1].dwNAP;
    }

    public static uint ConvertLevel(int id, int levelId)
    {
        // With startID 500, levelId 504 gives level 5.
        return (uint)(levelId + 1 - PlayerEquipmentBag.mountMap[id].startID);
    }
}
