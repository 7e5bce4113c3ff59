/*
 * Holds the player's materials as one aggregated MaterialItem per item ID, each tracking its own
 * sequence numbers and counts. Server data enters through Initialize, which replaces the whole
 * package, or UpdateMatrial, which merges; both go through MakeMaterialData. AddMaterialByID,
 * DelMaterial and SetSeqNumber apply single changes and drop an ID once its item reports it is
 * used up. For display or selection, items are split into per-instance lists, either on demand or
 * cached in materialInstanceDic after InitMaterialInstanceDic runs.
 */
using System;
using System.Collections.Generic;
using OvRes;
using PKGMETA;

public class ID_Num
{
    public int ID;
    public int num;
}
public class PlayerMaterialBag
{
    public static string BAG_FULL_NOTIFY = "BAG_FULL_NOTIFY_MATERIAL_BAG";

    /// <summary>
    /// Static catalogue checked by AddMaterialByID: an ID not yet in the bag is accepted only if
    /// this map contains it.
    /// </summary>
    public static ContainerHelper<ResMaterial, ResItem> materialItemMap = new ContainerHelper<ResMaterial, ResItem>();
    /// <summary>
    /// Keyed by item ID, so there is never more than one MaterialItem per ID.
    /// </summary>
    private Dictionary<int, MaterialItem> materialPackage;
    /// <summary>
    /// Filled only by InitMaterialInstanceDic and reset on each call, so it reflects the package as
    /// of that call.
    /// </summary>
    public Dictionary<int, List<MaterialItem>> materialInstanceDic;
    

    /// <summary>
    /// 背包里总物品数量
    /// </summary>
    public int AllItemCount
    {
        get
        {
            int allCount = 0;
            foreach(MaterialItem item in materialPackage.Values)
            {
                // Sums Overlab across entries; an empty bag gives 0.
                allCount += item.Overlab;
            }
            return allCount;
        }
    }

    public PlayerMaterialBag()
    {
        materialPackage = new Dictionary<int, MaterialItem>();
        materialInstanceDic = new Dictionary<int, List<MaterialItem>>();
    }

    public void Release()
    {
        materialPackage = null;
        materialInstanceDic = null;
    }

    public int TestCapacityNeeded(int id, uint num)
    {
        int result = 0;
        if (materialPackage.ContainsKey(id))
        {
            MaterialItem item = materialPackage[id];
            // An ID already held defers to the item's own capacity test.
            result = item.TestCapacity(num);
        }
        else
        {
            uint maxOverlap = 999;
            // For a new ID with maxOverlap 999 the result is num / 1000 + 1, all in unsigned
            // integer division: num 2500 gives 2 + 1 = 3, and num 0 still gives 1.
            result = (int)(num / (maxOverlap + 1)) + 1;
        }
        return result;
    }

    /// <summary>
    /// 初始化实例字典
    /// </summary>
    public void InitMaterialInstanceDic()
    {
        // Cleared first so each call rebuilds from the current package; since the package has one
        // entry per ID, the Add below cannot meet a duplicate key.
        materialInstanceDic.Clear();
        foreach(MaterialItem item in materialPackage.Values)
        {
            // Only items whose overlapNum is 1 are split into instances; every instance starts
            // unselected.
            if (item.overlapNum==1)
            {
                List<MaterialItem> listmaterials = item.SplitListByNum();
                foreach (MaterialItem i in listmaterials)
                {
                    i.isSelectToMaterial = false;
                }
                materialInstanceDic.Add(item.ID, listmaterials);
            }    
        }
    }

    internal void Initialize(List<DT_MATERIAL> dtMaterialList)
    {
        if (dtMaterialList == null)
        {
            return;
        }
        // Replaces the whole package, so IDs missing from the list are dropped; a null list keeps
        // the current package.
        materialPackage = MakeMaterialData(dtMaterialList);
    }

    /// <summary>
    /// 在请求得到更新材料背包时调用
    /// </summary>
    /// <param name="dtMaterialList"></param>
    internal void UpdateMatrial(List<DT_MATERIAL> dtMaterialList)
    {
        if (dtMaterialList == null)
        {
            return;
        }
        Dictionary<int, MaterialItem> dicData = MakeMaterialData(dtMaterialList);
        foreach (var dataItem in dicData)
        {
            // Entries built from the update replace or add whole items by ID rather than adding
            // counts.
            if (materialPackage.ContainsKey(dataItem.Key))
            {
                materialPackage[dataItem.Key] = dataItem.Value;
            }
            else
            {
                materialPackage.Add(dataItem.Key, dataItem.Value);
            }
        }
        foreach (DT_MATERIAL item in dtMaterialList)
        {
            // Drops IDs whose net result in the list is zero. Trace: [{5,3},{5,0}] builds 5 then
            // removes it, so dicData lacks 5 and ID 5 leaves the bag; [{5,0},{5,3}] leaves 5 in
            // dicData, so it is replaced with a count of 3.
            if (item.dwItemNum == 0 && !dicData.ContainsKey((int)item.dwItemId))
            {
                materialPackage.Remove((int)item.dwItemId);
            }
        }
    }

    /// <summary>
    /// 是否有某样物品
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool ContainsMaterial(int id)
    {
        return materialPackage.ContainsKey(id);
    }

    /// <summary>
    /// 返回整个背包物品数据
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, MaterialItem> GetMaterialData()
    {
        // Returns the live dictionary, so callers that change it change the bag.
        return materialPackage;
    }

    /// <summary>
    /// 返回整个背包物品数据
    /// </summary>
    /// <returns></returns>
    public List<MaterialItem> GetMaterialItemsForDisplay()
    {
        // A new flat list on each call, holding every item's split instances in dictionary order.
        List<MaterialItem> items = new List<MaterialItem>();
        foreach (MaterialItem item in materialPackage.Values)
        {
            items.AddRange(item.SplitListByNum());
        }
        return items;
    }

    /// <summary>
    /// 获得实例字典
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, List<MaterialItem>> GetMaterialInstanceDic()
    {
        return materialInstanceDic;
    }

    private bool CheckBagCapacity(DT_CHEST_ITEM[] astItemList,uint dwCount)
    {
        //判断拆分模型表示要使用的格子数
        if (PlayerCharacters.Instance.PlayerBag.TestBagCapacity(astItemList, dwCount))
            return true;
        // Fired only when the bag-wide capacity test fails, just before returning false.
        EventManager.InvokeEventDelegate(BAG_FULL_NOTIFY);
        return false;
    }

    /// <summary>
    /// 接受增加道具的服务器通知
    /// </summary>
    /// <param name="material"></param>
    internal void AddItem(DT_MATERIAL material)
    {
        AddMaterialByID((int)material.dwItemId, material.dwItemNum, material.dwSeq);
    }

    internal void AddMaterialByID(int ID, uint number, uint seq)
    {
        if (materialPackage.ContainsKey(ID))
        {
            // An existing ID takes the extra number and seq; otherwise the catalogue check below
            // decides whether a new entry is created or the add is dropped with a warning.
            materialPackage[ID].AddNumber(number, seq);
            GameDebug.Log("ID = " + ID + " Num = " + number);
        }
        else if (materialItemMap.ContainsKey(ID))
        {
            MaterialItem newData = new MaterialItem(ID, number, seq);
            materialPackage.Add(ID, newData);

            GameDebug.Log("ID = " + ID);
        }
        else
        {
            GameDebug.LogWarning("ID = " + ID + " item not exist");
            return;
        }
    }

    public void DelTargetMaterialAll(int ID)
    {
        if (materialPackage.ContainsKey(ID))
        {
            materialPackage.Remove(ID);
        }
        else
        {
            GameDebug.LogWarning("ID = " + ID + " item not exist");
            return;
        }
    }

    /// <summary>
    /// 接受消耗道具的服务器通知
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="number"></param>
    /// <param name="delSeq"></param>
    internal void DelMaterial(int ID, uint number, uint delSeq)
    {
        if (materialPackage.ContainsKey(ID))
        {
            bool result = materialPackage[ID].RemoveNumber(number, delSeq);
            if (result)
            {
                // The item reports through RemoveNumber's result that its entry should go, and
                // then the whole ID is removed.
                materialPackage.Remove(ID);
            }
        }
        else
        {
            GameDebug.LogWarning("ID = " + ID + " item not exist");
            return;
        }
    }

    private Dictionary<int, MaterialItem> MakeMaterialData(List<DT_MATERIAL> dtMaterialList)
    {
        Dictionary<int, MaterialItem> getPackage = new Dictionary<int, MaterialItem>();
        foreach (DT_MATERIAL item in dtMaterialList)
        {
            // Records are applied in list order, so a zero count only removes an entry made by an
            // earlier record for the same ID.
            if (item.dwItemNum==0)
            {
                if (getPackage.ContainsKey((int)item.dwItemId))
                {
                    getPackage.Remove((int)item.dwItemId);
                }
            }
            else
            {
                MaterialItem data = null;
                if (getPackage.ContainsKey((int)item.dwItemId))
                {
                    data = getPackage[(int)item.dwItemId];
                    // Further records for the same ID are merged into the existing item instead of
                    // creating a second one.
                    data.Encapsulate(item);
                }
                else
                {
                    data = new MaterialItem((int)item.dwItemId, item.dwItemNum, item.dwSeq);
                    getPackage.Add((int)item.dwItemId, data);
                }
            }      
        }
        return getPackage;
    }

    void HandleErrorMessage(int Error)
    {
    }

    /// <summary>
    /// 通用物品
    /// </summary>
    /// <param name="seq"></param>
    /// <returns></returns>
    internal bool hasItem(uint seq)
    {
        foreach(MaterialItem item in materialPackage.Values)
        {
            // True only when some item lists the seq in both seqList and seq_numberRecord.
            if (item.seqList.Contains(seq)&&item.seq_numberRecord.ContainsKey(seq))
            {
                return true;
            }
        }
        return false;
    }

    internal void SetSeqNumber(uint seq, int num)
    {
        List<int> result = new List<int>();
        foreach(KeyValuePair<int,MaterialItem> kvp in materialPackage)
        {
            if (kvp.Value.seqList.Contains(seq) && kvp.Value.seq_numberRecord.ContainsKey(seq) && kvp.Value.SetSeqNumber(seq, num))
            {
                // Keys are collected and removed after the loop, because removing inside the
                // foreach would invalidate the enumerator.
                result.Add(kvp.Key);
            }
        }
        foreach (int uid in result)
        {
            if (materialPackage.ContainsKey(uid))
            {
                materialPackage.Remove(uid);
            }
        }
    }
}
