/*
 * Builds the material store from the market resource table. It keeps only entries of the common
 * item type, puts the first four into ListView as strengthening goods and the fifth into ListView2
 * as star-up goods, and fills each cell's IDs, prices, name, icon and description. Every enable
 * recolors prices white or red by affordability.
 */
using UnityEngine;
using OvRes;

//内部储存的物品购买信息为物品的可读性数据
public class MaterialStorePanel : BaseStorePanel
{
    public ListView ListView2;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable()
    {
        CheckResourceEnough();
    }
    /// <summary>
    /// Called once by MarketSystemController's OnEnable.
    /// </summary>
    public override void Initial()
    {
        MType = MarketSystemController.EMarketType.Material;
        // Clearing both lists first means a repeated call rebuilds the cells instead of adding
        // duplicates.
        this.ListView.Clear();
        this.ListView2.Clear();
        var dic = DataManager.GetInstance().resContainer.GetResBussinessMarketDictionary();
        // Counts accepted common-type entries, not table rows.
        int index = 0;
        foreach (var item in dic)
        {
            if (item.Value.iItemType != (int)PKGMETA.ITEM_TYPE.ITEM_TYPE_COMMON)
                continue;
            MarketItemView cell = null;
            // Indexes 0 to 3 go to ListView as Material_Strength and index 4 goes to ListView2 as
            // Material_UpStar. After that the loop breaks, so later entries are ignored, and with
            // fewer than five entries ListView2 stays empty.
            if (index < 4)
            {
                cell = this.ListView.AddCell().GetComponent<MarketItemView>();
                if (cell != null)
                {
                    cell.goodsType = (int)MarketSystemController.EGoodsType.Material_Strength;
                }
            }
            else if (index == 4)
            {
                cell = this.ListView2.AddCell().GetComponent<MarketItemView>();
                if (cell != null)
                {
                    cell.goodsType = (int)MarketSystemController.EGoodsType.Material_UpStar;
                }
            }
            if (cell != null)
            {
                cell.MarketType = MType;
                cell.ID = item.Value.iID;
                cell.itemID = (int)item.Value.dwItemID;
                cell.itemIDorLevelID = (int)item.Value.dwItemID;
                // Stays -1 until the confirm dialog's toolbar writes the chosen quantity into the
                // selection.
                cell.buyItemNum = -1;
                cell.goldCost = item.Value.dwPrice;
                cell.diamondCost = item.Value.dwDiamondPrice;
                var res = DataManager.GetInstance().resContainer.GetResItem((int)item.Value.dwItemID);
                // If no item resource exists, the name, icon and description stay unset, but the
                // cell is still initialised.
                if (res != null)
                {
                    cell.text = TdrHelper.ConvertTDRString(res.szItemName);
                    cell.iconSprite.spriteName = TdrHelper.ConvertTDRString(res.szIconName);
                    cell.iconSprite.MakePixelPerfect();
                    cell.description = TdrHelper.ConvertTDRString(res.szDesc);
                }
                InitPurchaseItem(cell, (PKGMETA.ITEM_TYPE)item.Value.iItemType, MType);
            }
            if (index >= 4)
                break;
            index++;
        }
    }
    /// <summary>
    /// 检查资源是否够用
    /// </summary>
    public override void CheckResourceEnough()
    {
        base.CheckResourceEnough();
        // After the base check, the cells in ListView2 are recolored the same way.
        foreach (Transform child in this.ListView2.gameObject.transform)
        {
            var cell = child.GetComponent<MarketItemView>();

            if (cell.HasEnoughResource())
            {
                cell.price.color = Color.white;
            }
            else
            {
                cell.price.color = Color.red;
            }
        }
    }
}
