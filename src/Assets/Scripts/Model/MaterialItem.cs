/*
 * Tracks one kind of material the player holds. number is the total count, seqList holds the
 * sequence IDs that count is spread over, and seq_numberRecord maps each sequence to its own
 * count. Encapsulate and AddNumber merge further entries into the item. RemoveNumber and
 * SetSeqNumber lower counts and drop a sequence once its share is gone. The private helpers create
 * both collections on first use.
 */
using System.Collections.Generic;
using OvRes;
using UnityEngine;

public class MaterialItem : BaseEquipmentItem
{
    public int expAdded;
    public int goldPrice;
    public uint number = 0;
    public uint overlapNum=0;
    public int tarType;
    public int tarID;
    public int assembleTag;
    public int assembleConditionNum;
    public List<uint> seqList;
    public Dictionary<uint, int> seq_numberRecord;

    public int Overlab
    {
        get
        {
            return CalculateOverlab(number);
        }
    }

    /// <summary>
    /// Template constructor: only the target fields are read from Para, so the collections stay
    /// null and number stays 0.
    /// </summary>
    public MaterialItem(ResItem fragment,int type):base(fragment)
    {
        tarType = fragment.Para[2];
        tarID = fragment.Para[3];
    }

    public MaterialItem(int ID, uint number, uint initSeq)
        : base(PlayerMaterialBag.materialItemMap[ID])
    {
        var materialItemMap = PlayerMaterialBag.materialItemMap;
        this.ID = ID;

        this.number = number;

        if (number == 0)
        {
            GameDebug.LogWarning("Material Item number == 0 ?");
        }

        // Para is read by position: 0 is sell price, 1 is experience, 2 and 3 are target type and
        // ID, 4 is the stack flag, and 5 and 6 are assemble values. If its length differs from
        // bParaNum, none of these fields are set and only an error is logged.
        if (materialItemMap[ID].Para.Length == materialItemMap[ID].bParaNum)
        {
            sellPrice = materialItemMap[ID].Para[0];
            expProvide = (uint)(materialItemMap[ID].Para[1]);
            tarType = materialItemMap[ID].Para[2];
            tarID = materialItemMap[ID].Para[3];

            // A flag of 1 lets up to 999 pieces share one stack; any other value gives one piece
            // per stack.
            if (materialItemMap[ID].Para[4] == 1)
            {
                overlapNum = 999;
            }
            else
            {
                overlapNum = 1;
            }
            assembleTag = materialItemMap[ID].Para[5];
            assembleConditionNum= materialItemMap[ID].Para[6];
          
            iconName = TdrHelper.ConvertTDRString(materialItemMap[ID].szIconName);
            DebugHelper.LogItemIcon("MaterialItem Icon :" + iconName);
        }
        else
        {
            GameDebug.LogError("MaterialItem's parameter Err!");
        }

        // The first sequence carries the whole count: number 5 with seq 7 gives seqList [7] and
        // record {7: 5}.
        AddSeq(initSeq);
        AddSeqNumberRecord(initSeq, (int)number);
        seq = (int)initSeq;

    }

    public int TestCapacity(uint num)
    {
        int oldOverlabNum = CalculateOverlab(number);
        int newOverlabNum = CalculateOverlab(number + num);
        return newOverlabNum - oldOverlabNum;
    }

    /// <summary>
    /// Makes one item per sequence with at most overlapNum pieces each, and stops when the count or
    /// the sequences run out. For example, number 2500, overlapNum 999 and three sequences give
    /// 999, 999 and 502.
    /// </summary>
    public List<MaterialItem> SplitListByNum()
    {
        List<MaterialItem> itemList = new List<MaterialItem>();

        for (int i = (int)number, j = 0; i > 0 && j < seqList.Count; j++)
        {
            MaterialItem itemTemp = new MaterialItem(ID, (uint)Mathf.Min(i, overlapNum), seqList[j]);

            itemList.Add(itemTemp);

            i -= (int)overlapNum;
        }

        return itemList;
    }

    /// <summary>
    /// A non-stackable entry adds exactly one piece to number, but the record still stores
    /// dwItemNum.
    /// </summary>
    public void Encapsulate(PKGMETA.DT_MATERIAL dtMaterial)
    {
        if (dtMaterial.iIsStackable == 0)
        {
            number++;
        }
        else
        {
            number += dtMaterial.dwItemNum;
        }

        AddSeq(dtMaterial.dwSeq);
        AddSeqNumberRecord(dtMaterial.dwSeq, (int)dtMaterial.dwItemNum);
    }

    /// <summary>
    /// Returns 0 and logs an error unless exactly one sequence is held.
    /// </summary>
    public uint GetSeq()
    {
        if (seqList == null || seqList.Count != 1)
        {
            GameDebug.LogError("GetSeq error");
            return 0;
        }
        return seqList[0];
    }

    public void AddNumber(uint num, uint seq)
    {
        bool sameSeqExits = false;

        foreach (uint temp in seqList)
        {
            if (seq == temp)
            {
                sameSeqExits = true;
            }
        }

        if (!sameSeqExits)
        {
            seqList.Add(seq);
            number += num;
            AddSeqNumberRecord(seq, (int)num);
        }
        else
        {
            number += num;
        }
    }

	/// <summary>
	/// The sequence leaves seqList when num reaches number % overlapNum. With overlapNum 1 that
	/// remainder is 0, so every call drops it. Returns true once the total reaches zero.
	/// </summary>
	public bool RemoveNumber (uint num,uint  delSeq)
	{
        if (num >= number % overlapNum)
        {
            if (overlapNum == 1)
            {
                if (!seqList.Remove(delSeq))
                {
                    GameDebug.LogError("seqList.Remove(delSeq) failed");
                }              
            }
            else
            {
                if (seqList.Count == 0 || !seq_numberRecord.ContainsKey(delSeq))
                {
                    GameDebug.LogError("seqList.Count == 0");
                }

                seqList.Remove(delSeq);
            }
        }

        ChangeSeqNumberRecord(delSeq, (int)num);
        number -= num;
		return number == 0;
	}

    /// <summary>
    /// Moves the total by the difference between the new and old count for one sequence. For
    /// example, total 10 with seq 7 at 4, set to 1, gives total 7. A count of 0 removes the
    /// sequence. Returns false unless both collections know the sequence.
    /// </summary>
    public bool SetSeqNumber(uint seq, int num)
    {
        if (seq_numberRecord.ContainsKey(seq) && seqList.Contains(seq))
        {
            int tempNumber = (int)number;
            tempNumber += (num - seq_numberRecord[seq]);
            if (tempNumber < 0)
            {
                tempNumber = 0;
                GameDebug.LogError("exception number");
            }
            number = (uint)tempNumber;

            if (num == 0)
            {
                seq_numberRecord.Remove(seq);
                seqList.Remove(seq);
            }
            else
            {
                seq_numberRecord[seq] = num;
            }
            return number == 0;
        }

        return false;
    }

    /// <summary>
    /// Makes a new item of the same ID with num pieces under the first sequence; the count check
    /// only logs.
    /// </summary>
    public MaterialItem CloneWithSpecNum(int num)
    {
        if (seqList == null || seqList.Count != 1)
        {
            GameDebug.LogError("seqList == null || seqList.Count != 1");
        }

        MaterialItem itemTemp = new MaterialItem(ID, (uint)num, seqList[0]);

        return itemTemp;
    }

    private int CalculateOverlab(uint num)
    {
        overlapNum = 1;
        int result = (int)((num + overlapNum - 1) / overlapNum);
        return result;
    }

    private void AddSeq(uint seq)
    {
        if (seqList == null)
        {
            seqList = new List<uint>();
        }

        seqList.Add(seq);
    }

    /// <summary>
    /// A sequence that is already recorded has its count overwritten, not added to.
    /// </summary>
    private void AddSeqNumberRecord(uint seq, int num)
    {
        if (seq_numberRecord == null)
        {
            seq_numberRecord = new Dictionary<uint, int>();
        }

        if (seq_numberRecord.ContainsKey(seq))
        {
            seq_numberRecord[seq] = num;
        }
        else
        {
            seq_numberRecord.Add(seq, num);
        }
    }

    /// <summary>
    /// Subtracts num from one sequence's count and removes the entry once num covers it; unknown
    /// sequences are ignored.
    /// </summary>
    private void ChangeSeqNumberRecord(uint seq, int num)
    {
        if (seq_numberRecord.ContainsKey(seq))
        {
            if (num >= seq_numberRecord[seq])
            {
                seq_numberRecord.Remove(seq);
            }
            else
            {
                seq_numberRecord[seq] -= num;

                GameDebug.LogWarning("delete material number err!");
            }
        }
    }
}
