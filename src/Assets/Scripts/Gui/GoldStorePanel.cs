/*
 * Gold store panel: lists every gold purchase entry, each selling dwGoldNum gold for dwDiamondNum
 * diamonds, and re-colours prices each time it is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldStorePanel : BaseStorePanel
{
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnEnable()
    {
        // Money may have changed while the panel was hidden, so the price colours are refreshed on
        // every enable.
        CheckResourceEnough();
    }

    /// <summary>
    /// Unlike the diamond panel, no entry is filtered out. Passing DIAMOND keeps the RMB branch
    /// off, so the currency icon follows costGold.
    /// </summary>
    public override void Initial()
    {
        MType = MarketSystemController.EMarketType.Gold;
        ListView.Clear();
        Dictionary<int, OvRes.ResGoldPurchase> gDic = DataManager.GetInstance().resContainer.GetResGoldPurchaseDictionary();
        foreach (KeyValuePair<int, OvRes.ResGoldPurchase> pair in gDic)
        {
            var obj = ListView.AddCell().GetComponent<MarketItemView>();
            if (obj != null)
            {
                obj.MarketType = MType;
                obj.ID = pair.Value.iID;
                obj.goodsType = 4;
                obj.buyItemNum = (int)pair.Value.dwGoldNum;
                obj.diamondCost = pair.Value.dwDiamondNum;
                obj.text = string.Format(Localization.Get("MarketTitleGold"), obj.buyItemNum.ToString("N0"));
                obj.iconSprite.spriteName = TdrHelper.ConvertTDRString(pair.Value.szIcon);
                obj.iconSprite.MakePixelPerfect();
                InitPurchaseItem(obj, PKGMETA.ITEM_TYPE.DIAMOND, MType);
            }
        }
    }
}
