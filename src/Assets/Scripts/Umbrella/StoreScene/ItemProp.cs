/*
 * Shows a consumable shop offer: an icon and consume icon from BattleReadyController, the name and
 * description from the item config entry for LinkID, the price, and the bag count for that item.
 * Show must run before Buy is clicked, because OnClickBuy uses the stored definition. A successful
 * purchase adds def.Count to the bag and refreshes the count.
 */
using UnityEngine;
using UnityEngine.UI;
using gamedef;
using System;

public class ItemProp : MonoBehaviour
{
    private Image icon;
    private Text count;
    private Text itemName;
    private Text desc;
    private Text price;
    private Image consumeIcon;
    private GameObject buy;
    private ShopDefine def;
    void Awake()
    {
        icon = UITools.RecursiveSearch(transform, "Icon").GetComponent<Image>();
        count = UITools.RecursiveSearch (transform, "Count").GetComponent<Text>();
        itemName = UITools.RecursiveSearch (transform, "Name").GetComponent<Text>();
        desc = UITools.RecursiveSearch (transform, "Desc").GetComponent<Text>();
        price = UITools.RecursiveSearch (transform, "Price").GetComponent<Text>();
        consumeIcon = UITools.RecursiveSearch (transform, "ConsumeIcon").GetComponent<Image>();
        buy = UITools.RecursiveSearch (transform, "Buy").gameObject;
    }
    void Start()
    {
        UIEventListenerForUGUI.Get(buy).onClick = OnClickBuy;
    }

    public void Show(ShopDefine def)
    {
        this.def = def;
        icon.sprite = BattleReadyController.Instance.GetIcon(def.IconName);
        ItemDefine itemDef = ItemConfigHelper.Instance.Get(def.LinkID);
        SetText(itemName, itemDef.Name);
        SetText(desc, itemDef.Desc);
        float price = ShopController.GetItemPrice(def);
        SetText(this.price, price.ToString());
        consumeIcon.sprite = BattleReadyController.Instance.GetConsumeIcon((ConsumeType)def.ConsumeType);
        UpdateShow((int)def.LinkID);
    }

    private void UpdateShow(int id)
    {
        SaveDataManager.BagData bagData = SaveDataManager.Instance.GetBagData(id);
        // With no bag record, the count shows "X0".
        SetText(count, "X" + (bagData == null ? 0 : bagData.Count));
    }

    void SetText(Text t,string content)
    {
        // The first child Text receives the same string, so every Text passed in must have one.
        t.text = content;
        t.transform.GetChild(0).GetComponent<Text>().text = content;
    }

    private void OnClickBuy(GameObject go)
    {
        bool isAllowed = true;
        // A price of 0 passes false as CheckBuy's last argument; any other price passes true.
        if (ShopController.GetItemPrice(def) != 0)
        {
            isAllowed = true;
        }
        else
        {
            isAllowed = false;
        }

        ShopController.CheckBuy(def, ShopController.GetItemPrice(def), (ConsumeType)def.ConsumeType, () =>
        {
            SaveDataManager.Instance.SaveBagData(new SaveDataManager.BagData((int)def.LinkID, def.Count));
            UpdateShow((int)def.LinkID);
        }, isAllowed);

    }
}
