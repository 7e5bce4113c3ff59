/*
 * Tracks owned material counts by item ID and answers affordability and shortfall questions
 * against lists of required materials. Items enter through Add, which merges counts into an
 * existing MaterialItem and skips the key, gold and diamond IDs listed in hideMaterials; Delete
 * subtracts counts and drops entries that reach zero or below. TinyMaterialData is the lightweight
 * ID-and-count pair used for requirements, and MaterialItem is the full record built from the item
 * resource row. GetPriceByDiamond prices requirement lists against the market resource table.
 */
using System;
using System.Collections.Generic;

namespace Growth
{
    public class MaterialContainer
    {
        public const int RES_ID_KEY = 90;
        public const int RES_ID_DIAMOND = 118;
        public const int RES_ID_GOLD = 119;

        private Dictionary<int, MaterialItem> _map;

        /// <summary>
        /// IDs that are never stored: both Add overloads return early for them, so GetNumber
        /// reports 0 for these IDs.
        /// </summary>
        private List<int> hideMaterials = new List<int>();

        public MaterialContainer()
        {
            hideMaterials.Add(RES_ID_KEY);
            hideMaterials.Add(RES_ID_GOLD);
            hideMaterials.Add(RES_ID_DIAMOND);
        }

        private Dictionary<int, MaterialItem> map
        {
            get
            {
                if (_map == null)
                {
                    _map = new Dictionary<int, MaterialItem>();
                }
                return _map;
            }
        }

        public MaterialItem this[int ID]
        {
            get
            {
                if (map.ContainsKey(ID))
                {
                    return map[ID];
                }
                // Unknown IDs get a fresh zero-count item that is not stored, so changing its
                // number does not change the container.
                return new MaterialItem(ID, 0);
            }
            set
            {
                if (map.ContainsKey(ID))
                {
                    Remove(ID);
                }
                // Add merges by value.ID, so the entry lands under the item's own ID, and hidden
                // IDs are dropped.
                Add(value);
            }
        }

        public bool Contains(int ID)
        {
            return map.ContainsKey(ID);
        }
        public bool Contains(MaterialItem item)
        {
            if (!Contains(item.ID))
            {
                return false;
            }
            // Reference comparison: true only for the same stored instance, not for an equal copy.
            return this[item.ID] == item;
        }

        public int Count { get { return map.Count; } }

        public void Add(TinyMaterialData item)
        {
            if (hideMaterials != null && hideMaterials.Contains(item.materialID))
            {
                return;
            }
            if (map.ContainsKey(item.materialID))
            {
                // Existing entries keep their object and gain the count; holding 5 and adding 3
                // leaves 8.
                map[item.materialID].number += item.number;
            }
            else
            {
                // New entries store the item built by materialItem, which reads the item resource
                // row.
                map[item.materialID] = item.materialItem;
            }
        }
        public void Add(MaterialItem item)
        {
            if (hideMaterials != null && hideMaterials.Contains(item.ID))
            {
                return;
            }
            if (map.ContainsKey(item.ID))
            {
                map[item.ID].number += item.number;
            }
            else
            {
                // The passed object itself is stored, so later count changes in the container show
                // through the caller's reference.
                map[item.ID] = item;
            }
        }
        public void Remove(int ID)
        {
            if (map.ContainsKey(ID))
            {
                map.Remove(ID);
            }
        }
        public void Remove(MaterialItem item)
        {
            Remove(item.ID);
        }

        public void Delete(TinyMaterialData mat)
        {
            Delete(mat.materialID, mat.number);
        }
        public void Delete(MaterialItem mat)
        {
            Delete(mat.ID, mat.number);
        }
        /// <summary>
        /// Unknown IDs are ignored. A count may drop below zero before removal; holding 5 and
        /// deleting 7 removes the entry.
        /// </summary>
        public void Delete(int ID, int number)
        {
            if (Contains(ID))
            {
                this[ID].number -= number;
                if (this[ID].number <= 0)
                {
                    Remove(ID);
                }
            }
        }

        public void Clear()
        {
            map.Clear();
        }
        public List<MaterialItem> ToList()
        {
            return new List<MaterialItem>(map.Values);
        }

        public int GetNumber(int ID)
        {
            if (Contains(ID))
            {
                return this[ID].number;
            }
            return 0;
        }

        /// <summary>
        /// True only if every required entry is held in at least the needed count; an empty list
        /// returns true.
        /// </summary>
        public bool Check(List<TinyMaterialData> mats)
        {
            foreach (TinyMaterialData mat in mats)
            {
                if (!Check(mat))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Keeps only positive shortfalls: needing 10 and holding 4 yields an entry of 6, and
        /// entries already covered are left out.
        /// </summary>
        public List<TinyMaterialData> GetLackMats(List<TinyMaterialData> mats)
        {
            List<TinyMaterialData> temp = new List<TinyMaterialData>();
            foreach (TinyMaterialData mat in mats)
            {
                int diffNum = GetDiffNumber(mat);
                if (diffNum > 0)
                {
                    temp.Add(new TinyMaterialData(mat.materialID, diffNum));
                }
            }
            return temp;
        }

        /// <summary>
        /// Negative when more is held than needed; the full requirement when nothing is held.
        /// </summary>
        public int GetDiffNumber(TinyMaterialData mat)
        {
            if (!map.ContainsKey(mat.materialID))
            {
                return mat.number;
            }
            return mat.number - map[mat.materialID].number;
        }
        public bool Check(TinyMaterialData mat)
        {
            if (!map.ContainsKey(mat.materialID))
            {
                return false;
            }
            if (map[mat.materialID].number < mat.number)
            {
                return false;
            }
            return true;
        }

        public void LogString()
        {
            foreach (MaterialItem item in map.Values)
            {
                GameDebug.LogWarning(item.ToStringItem());
            }
        }
        /// <summary>
        /// Sums each material's diamond cost and appends the matching market entry to marketItems
        /// in the same order; throws if any material has no market entry.
        /// </summary>
        public int GetPriceByDiamond(List<TinyMaterialData> mats, List<PlayerBagManager.MarketItem> marketItems)
        {
            int pricebyDiamond = 0;
            foreach (TinyMaterialData mat in mats)
            {
                PlayerBagManager.MarketItem item = null;
                pricebyDiamond += GetPriceByDiamond(mat, ref item);
                marketItems.Add(item);
            }
            return pricebyDiamond;
        }
        public int GetPriceByDiamond(TinyMaterialData mat, ref PlayerBagManager.MarketItem marketItem)
        {
            // Takes the first market row, in dictionary order, whose item type is 9 and whose item
            // ID matches; the cost is its diamond price times the count, so 20 × 3 = 60.
            int price = 0;
            Dictionary<int, OvRes.ResBussinessMarket> dic = DataManager.GetInstance().resContainer.GetResBussinessMarketDictionary();
            foreach (var item in dic)
            {
                if (item.Value.iItemType == 9 && item.Value.dwItemID == mat.materialID)
                {
                    price += (int)item.Value.dwDiamondPrice * mat.number;
                    marketItem = new PlayerBagManager.MarketItem();
                    marketItem.shopID = (uint)item.Value.iID;
                    marketItem.itemID = item.Value.dwItemID;
                    marketItem.number = (uint)mat.number;
                    break;
                }
            }
            // Throws NullReferenceException when no row matched and the caller passed in null.
            if (marketItem == null)
            {
                throw new NullReferenceException("res-market-item is not exist! " + mat.materialID);
            }
            return price;
        }
    }
    /// <summary>
    /// Value-type ID-and-count pair; each copy of the struct carries its own cached MaterialItem.
    /// </summary>
    public struct TinyMaterialData
    {
        public int materialID;
        public int number;

        public MaterialItem _materialItem;
        public TinyMaterialData(int id, int num)
        {
            materialID = id;
            number = num;
            _materialItem = null;
        }
        public MaterialItem materialItem
        {
            get
            {
                // Reuses the cached item while its ID still matches, refreshing its count;
                // otherwise builds a new one from the resource row.
                if (_materialItem != null && _materialItem.ID == materialID)
                {
                    _materialItem.number = number;
                }
                else
                {
                    _materialItem = new MaterialItem(materialID, number);
                }
                return _materialItem;
            }
        }
    }
    public class MaterialItem
    {
        public int ID;
        public int number;
        public string name;
        public string describe;
        public GrowthType type;
        public string iconSpriteName;
        public int priceOfGold;
        public int expProvide;
        public string jumpInfo;
        public int maxNumber = 999;

        /// <summary>
        /// Reads name, description, type, icon and jump text from the item row; Para[0] supplies
        /// the gold price and Para[1] the experience provided.
        /// </summary>
        public MaterialItem(int ID, int number)
        {
            this.ID = ID;
            this.number = number;
            OvRes.ResItem temp = DataManager.GetInstance().resContainer.GetResItem(ID);
            this.name = TdrHelper.ConvertTDRString(temp.szItemName);
            this.describe = TdrHelper.ConvertTDRString(temp.szDesc);
            this.type = (GrowthType)temp.iTypeID;
            this.iconSpriteName = TdrHelper.ConvertTDRString(temp.szIconName);
            this.priceOfGold = (int)temp.Para[0];
            this.expProvide = temp.Para[1];
            this.jumpInfo = TdrHelper.ConvertTDRString(temp.szJump);
        }
        public string ToStringItem()
        {
            return "--ID:" + ID + "  number:" + number + "  name:" + name;
        }
    }
}
