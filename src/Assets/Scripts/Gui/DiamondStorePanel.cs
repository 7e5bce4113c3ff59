/*
 * Diamond store panel: builds one cell for each diamond purchase entry with a nonzero diamond
 * amount, priced from the entry's RMB amount and marked RMB so that only the RMB icon shows. It
 * keeps the base network registration but disables price recolouring.
 */
using UnityEngine;
using System.Collections.Generic;

public class DiamondStorePanel : BaseStorePanel
{
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// The list is cleared first so that repeated calls do not stack cells. The RMB amount is
    /// stored in diamondCost, and that is the number the price label then shows.
    /// </summary>
    public override void Initial()
    {
        MType = MarketSystemController.EMarketType.Diamond;
        ListView.Clear();
        Dictionary<int, OvRes.ResDiamondPurchase> pDic = DataManager.GetInstance().resContainer.GetResDiamondPurchaseDictionary();
        foreach (KeyValuePair<int, OvRes.ResDiamondPurchase> pair in pDic)
        {
            // Entries that grant zero diamonds are skipped and get no cell.
            if (pair.Value.dwDiamondNum == 0)
            {
                continue;
            }
            var obj = ListView.AddCell().GetComponent<MarketItemView>();
            if (obj != null)
            {
                obj.MarketType = MType;
                obj.ID = pair.Value.iID;
                obj.goodsType = 5;
                obj.buyItemNum = (int)pair.Value.dwDiamondNum;
                obj.diamondCost = pair.Value.dwRMBNum;
                obj.iconSprite.spriteName = TdrHelper.ConvertTDRString(pair.Value.szIcon);
                obj.iconSprite.MakePixelPerfect();
                obj.text = string.Format(Localization.Get("MarketTitleDiamond"), obj.buyItemNum.ToString("N0"));
                InitPurchaseItem(obj, PKGMETA.ITEM_TYPE.RMB, MType);
            }
        }
    }

    public override void Regist()
    {
        base.Regist();
    }

    public override void Unregist()
    {
        base.Unregist();
    }

    /// <summary>
    /// Left empty on purpose, so purchase replies leave diamond prices uncoloured.
    /// </summary>
    public override void CheckResourceEnough()
    {
        //钻石Item不需要和判断是否已经拥有物品
    }
}
