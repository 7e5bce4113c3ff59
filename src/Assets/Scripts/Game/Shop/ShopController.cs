/*
 * Builds the shop screen from the shop config, with one tab for each distinct TabIndex and a goods
 * grid filled with that tab's entries. Start builds the tabs, then selects the tab given in the
 * UIContext arguments, or the first tab. Clicking a tab flips its visual state and calls
 * ShowItems, which reuses or clones grid children and moves the entries flagged by GoodsItem to
 * the end. The static CheckBuy charges gold or diamonds from saved data or goes through
 * SDKManager.Pay. GetItemPrice picks one of three config prices.
 */
using gamedef;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SocialPlatform;


/// <summary>
/// 商城界面控制器
/// </summary>
public class ShopController : BaseSingleton<ShopController>
{

    /// <summary>
    /// Parent of the tab buttons; its first child is the template for the others.
    /// </summary>
    private Transform tabGrid;

    /// <summary>
    /// Icons found by sprite name in GetIcon.
    /// </summary>
    public UnityEngine.Sprite[] IconSprites;

    /// <summary>
    /// Label sprites for a tab's unselected and selected states.
    /// </summary>
    [Serializable]
    public struct TabSprite
    {
        public Sprite DisableText;
        public Sprite EnableText;
    }

    /// <summary>
    /// Indexed by a shop entry's TabIndex, so it needs an element for every TabIndex used in the
    /// config.
    /// </summary>
    public List<TabSprite> _SpriteTabList;

    /// <summary>
    /// Children of the selected tab. They stay null until the first tab click, which is how
    /// OnClickTab knows there is no previous selection.
    /// </summary>
    GameObject disable;
    GameObject enable;

    GameObject active;

    GameObject close;

    Transform goodsGrid;

    /// <summary>
    /// TabIndex of the tab on display, not the tab's position in tabGrid.
    /// </summary>
    public int currentIndex;

    [HideInInspector]
    public GameObject packageInfo;

    void Awake()
    {
        base.Awake();
        tabGrid = this.transform.FindChild("TabGrid");
        close = transform.FindChild("Close").gameObject;
        goodsGrid = UITools.RecursiveSearch(this.transform, "ShopGoodsGrid");
        packageInfo = transform.FindChild("PackageInfo").gameObject;
    }

   

    void Start()
    {
        BaseSingleton<AudioController>.Instance.PlayMusic(AudioController.SoundType.backgound_Shop);
        // Local position becomes (0, 0, -1200).
        this.transform.localPosition = Vector3.back * 1200;
        Init();
        int index = 0;
        UIContext ctx = base.GetComponent<UIContext>();
        if (ctx != null)
        {
            // The first UIContext argument must be a boxed int; it is a child position in tabGrid,
            // not a TabIndex.
            index = (int)((object[])ctx.Args)[0];
        }
        SwitchTab(index);        

        UIEventListenerForUGUI.Get(close).onClick = (go) =>
        {
            BaseSingleton<UIManager>.Instance.Close();
        };
        

    }

    void Init()
    {
        InstantiateTab();
    }

    /// <summary>
    /// Tabs appear in the order their TabIndex first occurs in the config, and entries with
    /// TabIndex -1 get no tab. While fewer tabs exist than children, child 0 is taken and moved
    /// last, so the existing children are reused in turn; after that, child 0 is cloned. Each tab
    /// is named by its TabIndex, which OnClickTab parses back.
    /// </summary>
    void InstantiateTab()
    {
        List<int> tabIndexs = new List<int>();
        var shops = ConfigLoader.Config.Shop.Property;
        for (int i = 0; i < shops.Count; i++)
        {
            if (!tabIndexs.Contains(shops[i].TabIndex))
            {
                if (shops[i].TabIndex == -1)
                    continue;

                TabSprite tab = _SpriteTabList[shops[i].TabIndex];
                Transform tabItem = tabIndexs.Count < tabGrid.childCount ? tabGrid.GetChild(0) : GameObject.Instantiate(tabGrid.GetChild(0).gameObject).transform;
                UITools.AddChild(tabItem.gameObject, tabGrid);
                tabItem.name = shops[i].TabIndex.ToString();
                tabItem.SetAsLastSibling();

                tabItem.FindChild("DisableText").GetComponent<Image>().sprite = tab.DisableText;
                tabItem.FindChild("EnableText").GetComponent<Image>().sprite = tab.EnableText;

                tabIndexs.Add(shops[i].TabIndex);

                UIEventListenerForUGUI.Get(tabItem.gameObject).onClick = OnClickTab;
            }
        }
    }

    /// <summary>
    /// index is a sibling position and must be below tabGrid.childCount.
    /// </summary>
    public void SwitchTab(int index)
    {
        OnClickTab(tabGrid.GetChild(index).gameObject);
    }

    /// <summary>
    /// Each tab has Active, DisableText and EnableText children, and selection is shown by flipping
    /// all three, so every tab must start in its unselected state. Clicking the selected tab again
    /// does nothing; otherwise the previous tab is flipped back before the new one is flipped.
    /// </summary>
    void OnClickTab(GameObject g)
    {
        // Moves the goods grid back to its start position for the new list.
        goodsGrid.transform.localPosition = Vector3.up * 35;

        if (disable != null && enable != null)
        {
            if (g.transform.GetSiblingIndex() == disable.transform.parent.GetSiblingIndex())
                return;

            active.SetActive(!active.activeSelf);
            disable.SetActive(!disable.activeSelf);
            enable.SetActive(!enable.activeSelf);
        }

        active = g.transform.FindChild("Active").gameObject;
        active.SetActive(!active.activeSelf);

        disable = g.transform.FindChild("DisableText").gameObject;
        disable.SetActive(!disable.activeSelf);

        enable = g.transform.FindChild("EnableText").gameObject;
        enable.SetActive(!enable.activeSelf);

        ClickTab(int.Parse(g.name));
    }

    public void ClickTab(int index)
    {
        currentIndex = index;
        ShowItems(index);
    }

    /// <summary>
    /// All children are hidden first, then the first n are reused or cloned for the n entries of
    /// this tab. Extra children left over from a longer tab stay hidden.
    /// </summary>
    void ShowItems(int index)
    {
        List<ShopDefine> shopDefineList = ConfigLoader.Config.Shop.Property;
        List<ShopDefine> shopDefineListFilter = new List<ShopDefine>();

        for (int i = 0; i < shopDefineList.Count; i++)
        {
            if (shopDefineList[i].TabIndex == index)
            {
                shopDefineListFilter.Add(shopDefineList[i]);
            }
        }

        foreach (Transform child in goodsGrid)
        {
            child.gameObject.SetActive(false);
        }
        List<Transform> equipingList = new List<Transform>();
        for (int i = 0; i < shopDefineListFilter.Count; i++)
        {
            Transform t = UITools.GetChildInstantiate(i, goodsGrid);
            t.name = shopDefineListFilter[i].ID.ToString();

            UITools.AddChild(t.gameObject, goodsGrid);
            t.GetComponent<GoodsItem>().Show(shopDefineListFilter[i]);
            // Both checks run with true on every entry. Then tab 1 runs the weapon check with
            // false and tab 0 runs the package check with false; entries for which that returns
            // true are collected.
            t.GetComponent<GoodsItem>().CheckWeaponItem((int)shopDefineListFilter[i].LinkID, true);
            t.GetComponent<GoodsItem>().CheckPackageItem(shopDefineListFilter[i].LinkID, true);
          
            if (index == 1)
            {
                if (t.GetComponent<GoodsItem>().CheckWeaponItem((int)shopDefineListFilter[i].LinkID, false))
                {
                    equipingList.Add(t);
                }
            }
            else if (index == 0)
            {
                if (t.GetComponent<GoodsItem>().CheckPackageItem(shopDefineListFilter[i].LinkID, false))
                {
                    equipingList.Add(t);
                }
            }

            t.gameObject.SetActive(true);
        }

        // Sized for four cells in view.
        UITools.SetGridSizeDelta(goodsGrid, shopDefineListFilter.Count, 4, true);

        // Collected entries move after all the others and keep their own order.
        foreach (Transform t in equipingList)
        {
            t.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Linear search by sprite name; logs an error and returns null when no sprite matches.
    /// </summary>
    public Sprite GetIcon(string iconName)
    {
        foreach (var icon in IconSprites)
        {
            if (icon.name == iconName)
            {
                return icon;
            }
        }
        Logger.Error("NotFind ShopItem Iconsprite!![" + iconName + "]");
        return null;
    }

   

    /// <summary>
    /// Charges for shop and runs buySaveCall only when the charge succeeds. For Gold and Diamond
    /// the saved balance drops by price cast to int, so 9.9 costs 9, and shop is not read. Any
    /// other consume type goes through the payment SDK when shop.Point is nonzero, or is granted at
    /// once when it is zero.
    /// </summary>
    public static void CheckBuy(ShopDefine shop, float price, ConsumeType type, Action buySaveCall, bool isShowSuccess = true, Action notBuySuccess = null)
    {
        int count = 0;

        if (type == ConsumeType.Gold)
        {
            count = BaseSingleton<SaveDataManager>.Instance.Get<int>("Gold");
            // A balance equal to the price is enough, and the balance becomes 0.
            if (count >= price)
            {
                count -= (int)price;
                BaseSingleton<SaveDataManager>.Instance.Save<int>(count, "Gold");
                GlobalEvent.DispatchUpdatePlayerInfoUI();
                buySaveCall();
                if (isShowSuccess)
                {
                    var go = BaseSingleton<UIManager>.Instance.OpenUI("Dialog");
                    var dialog = go.GetComponent<AllDialog>();
                    dialog.Show("购买成功", AllDialog.DialogType.SmailDialog, () =>
                    {
                        BaseSingleton<UIManager>.Instance.Close();
                    }, AllDialog.BtnType.Sure, "提示");
                }
            }
            else
            {
                var go = BaseSingleton<UIManager>.Instance.OpenUI("Dialog");
                var dialog = go.GetComponent<AllDialog>();

                // Not enough gold, so shop entry 30007 is offered instead. Confirming runs
                // CheckBuy on that entry, which adds its Count of LinkID to the bag; the original
                // purchase is not retried.
                ShopDefine def = ShopConfigHelper.Instance.Get(30007u);

                float tempPrice = GetItemPrice(def);

                dialog.Show(
                     string.Format("金币不足,花费<color=#FF0000FF>{0}{1}</color>购买<color=#FF0000FF>{2}金币</color>?",
                                tempPrice,
                                UITools.ConverConsumeTypeToString((ConsumeType)def.ConsumeType),
                                def.Count),
                     AllDialog.DialogType.Normal, () =>
                     {
                         BaseSingleton<UIManager>.Instance.Close();
                         CheckBuy(def, GetItemPrice(def), (ConsumeType)def.ConsumeType, () =>
                         {
                             SaveDataManager.BagData data = new SaveDataManager.BagData(id: 0, count: 0);
                             data.ID = (int)def.LinkID;
                             data.Count = def.Count;
                             BaseSingleton<SaveDataManager>.Instance.SaveBagData(data);
                         }
                            );
                     }, AllDialog.BtnType.Buy, def.Count + "金币", null, true);
            }
        }
        else if (type == ConsumeType.Diamond)
        {
            count = BaseSingleton<SaveDataManager>.Instance.Get<int>("Diamond");
            if (count >= price)
            {
                count -= (int)price;
                BaseSingleton<SaveDataManager>.Instance.Save<int>(count, "Diamond");
                GlobalEvent.DispatchUpdatePlayerInfoUI();
                buySaveCall();
                if (isShowSuccess)
                {
                    var go = BaseSingleton<UIManager>.Instance.OpenUI("Dialog");
                    var dialog = go.GetComponent<AllDialog>();
                    dialog.Show("购买成功", AllDialog.DialogType.SmailDialog, () =>
                    {
                        BaseSingleton<UIManager>.Instance.Close();
                    }, AllDialog.BtnType.Sure, "提示");
                }
            }
            else
            {
                var go = BaseSingleton<UIManager>.Instance.OpenUI("Dialog");
                var dialog = go.GetComponent<AllDialog>();

                // Not enough diamonds: the same offer flow, using shop entry 40006.
                ShopDefine def = ShopConfigHelper.Instance.Get(40006u);

                float tempPrice = GetItemPrice(def);

                dialog.Show(
                        string.Format("元宝不足,花费<color=#FF0000FF>{0}{1}</color>购买<color=#FF0000FF>{2}元宝</color>?",
                                tempPrice,
                                UITools.ConverConsumeTypeToString((ConsumeType)def.ConsumeType),
                                def.Count),
                        AllDialog.DialogType.Normal, () =>
                        {
                            BaseSingleton<UIManager>.Instance.Close();
                            CheckBuy(def, GetItemPrice(def), (ConsumeType)def.ConsumeType, () =>
                            {
                                SaveDataManager.BagData data = new SaveDataManager.BagData(id: 0, count: 0);
                                data.ID = (int)def.LinkID;
                                data.Count = def.Count;
                                BaseSingleton<SaveDataManager>.Instance.SaveBagData(data);
                            }
                            );
                        }, AllDialog.BtnType.Buy, def.Count + "元宝", null, true);

            }
        }
        else
        {

            if (shop.Point != 0)
            {
                // The result arrives in the callback. Success grants and counts the purchase,
                // while Faild and Cancel call notBuySuccess when one is given.
                BaseSingleton<SDKManager>.Instance.Pay(shop.Point,
                    new Action<SDKManager.PayResultEnum>(
                        (SDKManager.PayResultEnum t) =>
                        {
                            switch (t)
                            {
                                case SDKManager.PayResultEnum.Success:
                                    {
                                        buySaveCall();
                                        // BuyCount counts purchases made through this branch, and
                                        // the first one (count 1) saves task 2001 as Complete.
                                        int d = BaseSingleton<SaveDataManager>.Instance.Get<int>("BuyCount");
                                        d++;
                                        BaseSingleton<SaveDataManager>.Instance.Save<int>(d, "BuyCount");
                                        if (d == 1)
                                        {
                                            BaseSingleton<SaveDataManager>.Instance.SaveTaskData(new SaveDataManager.TaskData(2001, SaveDataManager.TaskData.TaskState.Complete));
                                        }

                                        if (isShowSuccess)
                                        {
                                            var go = BaseSingleton<UIManager>.Instance.OpenUI("Dialog");
                                            var dialog = go.GetComponent<AllDialog>();
                                            dialog.Show("购买成功", AllDialog.DialogType.SmailDialog, () =>
                                            {
                                                BaseSingleton<UIManager>.Instance.Close();
                                            }, AllDialog.BtnType.Sure, "提示");
                                        }
                                    }
                                    break;
                                case SDKManager.PayResultEnum.Faild:
                                    {
                                        if (notBuySuccess != null)
                                        {
                                            notBuySuccess();
                                        }
                                    }
                                    break;
                                case SDKManager.PayResultEnum.Cancel:
                                    {
                                        if (notBuySuccess != null)
                                        {
                                            notBuySuccess();
                                        }
                                    }
                                    break;
                            }

                        }));
            }
            else
            {
                // Point 0 needs no payment, but the purchase still counts toward BuyCount and the
                // task.
                buySaveCall();
                int d = BaseSingleton<SaveDataManager>.Instance.Get<int>("BuyCount");
                d++;
                BaseSingleton<SaveDataManager>.Instance.Save<int>(d, "BuyCount");
                if (d == 1)
                {
                    BaseSingleton<SaveDataManager>.Instance.SaveTaskData(new SaveDataManager.TaskData(2001, SaveDataManager.TaskData.TaskState.Complete));
                }

                if (isShowSuccess)
                {
                    var go = BaseSingleton<UIManager>.Instance.OpenUI("Dialog");
                    var dialog = go.GetComponent<AllDialog>();
                    dialog.Show("购买成功", AllDialog.DialogType.SmailDialog, () =>
                    {
                        BaseSingleton<UIManager>.Instance.Close();
                    }, AllDialog.BtnType.Sure, "提示");
                }
            }
        }
    }

    /// <summary>
    /// The operator type picks the price: CM uses Price[0], CU uses Price[1] and CT uses Price[2].
    /// With None, the entry's own PhoneType chooses in the same way. Any other value returns 0.
    /// </summary>
    public static float GetItemPrice(ShopDefine shopDef)
    {
        float p = 0;
        switch (BaseSingleton<SDKManager>.Instance.OperatorType)
        {
            case SDKManager.OperatorTypeEnum.CM:
                p = shopDef.Price[0];
                break;
            case SDKManager.OperatorTypeEnum.CU:
                p = shopDef.Price[1];
                break;
            case SDKManager.OperatorTypeEnum.CT:
                p = shopDef.Price[2];
                break;
            case SDKManager.OperatorTypeEnum.None:
                {
                    PhoneType phoneType = (PhoneType)shopDef.PhoneType;
                    switch (phoneType)
                    {
                        case PhoneType.CM:
                            {
                                p = shopDef.Price[0];
                                break;
                            }
                        case PhoneType.CU:
                            {
                                p = shopDef.Price[1];
                                break;
                            }
                        case PhoneType.CT:
                            {
                                p = shopDef.Price[2];
                                break;
                            }
                    }
                    break;
                }
        }
        return p;
    }

}
