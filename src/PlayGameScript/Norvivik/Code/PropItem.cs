/*
 * Holds an inventory entry for one item type. The ID constructor looks up the item's resource
 * record in DataManager's container and copies its name, description, icon, effect type, usage
 * flags and parameter list, then sets the stack count. The remaining methods read or change the
 * count: consume, add, overwrite. The stack cap of 99 is only compared against in IsStackMax.
 */
using System.Text;
using UnityEngine;
using OvRes;


public class PropItem
{
	public const int Max_Item_Stacking_Num = 99;

	private int propID;
	private string propName;
	private int propNum;	// stacking 99
	private string propDesc;
	private string propIcon;
	private byte propEffectType;
	//0: consume, 1: cooling, 2: permanent, 3: active when battle start
	private byte useOpportunity;
	//0: item use manually, 1: item use automatically
	private byte useAutomatically;
	private byte paraNum;
	private int[] parameter;


    public PropItem()
    {
        // A blank entry: ID 0, count 0, and null text fields.
        propID = 0;
    }
    public PropItem(int ID,int num=1)
    {
        OvResContainer container = DataManager.GetInstance().resContainer;
        // For an unknown ID the error is logged and every field stays at its default, including
        // count 0 instead of num.
        if (!container.HasResItem(ID))
        {
            GameDebug.LogError("Invalid ID " + ID);
            return;
        }
        ResItem resItem=container.GetResItem(ID);
        propID = resItem.iItemID;
        // Name and description are decoded as UTF-8 from the record's byte fields; the icon name
        // goes through TdrHelper instead.
        propName = Encoding.UTF8.GetString(resItem.szItemName);
        propDesc = Encoding.UTF8.GetString(resItem.szDesc);
        propIcon = TdrHelper.ConvertTDRString(resItem.szIconName);
        propEffectType = resItem.bItemEffType;
        useOpportunity = resItem.bUseOpportunity;
        useAutomatically = resItem.bUseAutomatically;
        paraNum = resItem.bParaNum;

        // Copies the first bParaNum values of the record's Para array.
        parameter=new int[resItem.bParaNum];
        for (int i = 0; i < paraNum; i++)
        {
            parameter[i] = resItem.Para[i];
        }

        propNum = num;
    }

    public byte UseOpportunity
    {
       get{
        return useOpportunity;
       }
    }
    public byte UseAutomatically
    {
        get
        {
            return useAutomatically;
        }
    }
    public byte PropEffectType
    {
        get
        {
            return propEffectType;
        }
    }

    public string PropDesc
    {
        get
        {
            return propDesc;
        }

    }
    public string PropIcon
    {
        get
        {
            return propIcon;
        }
    }

    public int PropNum
    {
        get
        {
            return propNum;
        }
    }

    public int PropID
    {
        get
        {
            return propID;
        }
    }

    public string PropName
    {
        get
        {
            return propName;
        }
    }

	public bool CheckType (PropItem prop)
    {//检查类型是否匹配
		// Two entries match when their IDs are equal; no other field is compared.
		return PropID == prop.PropID ? true : false;
	}
	public bool PropConsumed(int num=1)
    {
        // Refuses only when the count is already below 1; otherwise num is subtracted in full, so
        // count 1 with num 3 leaves −2 and still returns true.
        if(propNum < 1)
        {
            return false;
        }
        propNum -= num;
        return true;
    }

	public bool IsStackMax()
    {
		// True at 99 or more.
		return propNum >= Max_Item_Stacking_Num ? true : false;
	}

	public void AddItem()
    {
        propNum += 1;
    }
	public void AddItem(int number)
    {
        propNum += number;
    }

	public void UpdateNum(int Num)
    {
        // Overwrites the count with no range check.
        propNum = Num;
    }
}
