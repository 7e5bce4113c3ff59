/*
 * Fills a uGUI purchase dialog for one shop entry, setting the title, an "×count" label and the
 * price from ShopController.GetItemPrice. It then binds the Buy button to the caller's enterCall,
 * or to closing the top UI through UIManager when enterCall is null.
 */
using UnityEngine;
using gamedef;
using System;
using UnityEngine.UI;

public class MoneyBuyDialog : MonoBehaviour {

    public enum DialogType
    {
        Normal,
        SmailDialog
    }

    GameObject enter;
    Text itemCount;
    Text title;
    Text price;
    void Awake()
    {
        enter = transform.FindChild("Buy").gameObject;
        itemCount = UITools.RecursiveSearch(transform, "ItemCount").GetComponent<Text>();
        title = transform.FindChild("Title").GetComponent<Text>();
        price = UITools.RecursiveSearch(transform, "PriceValue").GetComponent<Text>();
    }

    void Start()
    {
    }


    public void Show(ShopDefine shopDef, Action enterCall, string _title = "提示", Action closeCall = null)
    {
        title.text = _title;
        itemCount.text = "×" + shopDef.Count;
        price.text = ShopController.GetItemPrice(shopDef).ToString();

        // The assignment replaces any earlier handler, so only the enterCall from the latest Show
        // runs.
        UIEventListenerForUGUI.Get(enter.gameObject).onClick = (go) =>
        {
            if (enterCall != null)
            {
                enterCall();
            }
            else
            {
                BaseSingleton<UIManager>.Instance.Close();
            }
        };
    }
}
