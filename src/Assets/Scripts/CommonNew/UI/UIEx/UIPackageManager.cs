/*
 * Runs a shop package popup: it reads the shop id passed through UIContext, wires the close and
 * buy buttons, styles the buy button and price from SDKManager settings, and lays out the
 * package's rewards in one or two icon rows. Start runs SDKPackage before Show, and both look up
 * the shop row again through ShowShopItem. Closing or buying closes the UI, hides the shared mask
 * and calls back either closeCall or a scene controller's buyCall. A zero price turns the popup
 * into a free claim: price and close are hidden and buying skips CheckBuy.
 */
using gamedef;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using SocialPlatform;
public class UIPackageManager : BaseSingleton<UIPackageManager>
{
    GameObject buy;
    GameObject close;
    Transform grid;
    Text _name;
    /// <summary>
    /// 物品图片排序图片
    /// </summary>
    public List<Sprite> itemIcon;
    GameObject price;
    GameObject free;

    /// <summary>
    /// 关闭回调
    /// </summary>
    public System.Action closeCall;
    void Awake()
    {
        base.Awake();
        grid = transform.FindChild("Grid");
        buy = transform.FindChild("Buy").gameObject;
        close = transform.FindChild("Close").gameObject;
        _name = transform.FindChild("Name").GetComponent<Text>();
        price = transform.FindChild("Price").gameObject;
        free = transform.FindChild("FreeMoney").gameObject;
        free.SetActive(false);
    }
    Vector2 pos;
    void Start()
    {
        transform.localPosition = Vector3.back * 1500;
        SDKPackage();
        Show(ShowShopItem());
        if (GameStartContoller.Instance != null)
        {
            GameStartContoller.Instance.infoGUI.maskAll.SetActive(true);
        }
    }
    /// <summary>
    /// 包名为sdk时候的UI
    /// </summary>
    void SDKPackage()
    {
        UIEventListenerForUGUI.Get(close).onClick = (p) =>
            {
                if (BattleUIPackage.Instance != null)
                {
                    BattleUIPackage.Instance.onSDK = true;
                }
                UIManager.Instance.Close();
                if (GameStartContoller.Instance!=null)
                {
                    GameStartContoller.Instance.infoGUI.maskAll.SetActive(false);
                }
                if (closeCall!=null)
                {
                    closeCall();
                    // Cleared only here; the buy path calls it but keeps it set.
                    closeCall = null;
                }
            };
        UIEventListenerForUGUI.Get(buy).onClick = (p) =>
            {
                // True when the price is non-zero; that path charges through CheckBuy and only
                // saves the package in its success callback.
                bool isFree = ShopController.GetItemPrice(ShowShopItem()) != 0;
                if (isFree)
                {
                    ShopController.CheckBuy(ShowShopItem(), ShopController.GetItemPrice(ShowShopItem()), (ConsumeType)ShowShopItem().ConsumeType, () =>
                        {
                            GoodsItem.SavePackage(ShowShopItem());
                            UIManager.Instance.Close();
                            if (MainTownController.Instance != null)
                            {
                                if (closeCall != null)
                                {
                                    closeCall();
                                }
                            }
                            else if (BattleUIPackage.Instance != null)
                            {
                                if (closeCall != null)
                                {
                                    closeCall();
                                }
                            }
                            if (GameStartContoller.Instance != null)
                            {
                                GameStartContoller.Instance.infoGUI.maskAll.SetActive(false);
                            }
                        }, isFree, () => { });
                }
                else
                {
                    // Zero-price path: saves the package at once and notifies whichever scene
                    // controller exists, main town first.
                    GoodsItem.SavePackage(ShowShopItem());
                    UIManager.Instance.Close();
                    if (MainTownController.Instance != null)
                    {
                        if (MainTownController.Instance.buyCall != null)
                        {
                            MainTownController.Instance.buyCall();
                        }
                    }
                    else if (BattleUIPackage.Instance != null)
                    {
                        if (BattleUIPackage.Instance.buyCall != null)
                        {
                            BattleUIPackage.Instance.buyCall();
                        }
                    }
                    if (GameStartContoller.Instance != null)
                    {
                        GameStartContoller.Instance.infoGUI.maskAll.SetActive(false);
                    }
                }
            };
        // Widens the buy button to 1335 by 200; the old size is kept in pos and localPosition is
        // read before and written after so the button stays in place.
        if (SDKManager.Instance.IsButtonBigRange)
        {
            if (MainTownController.Instance != null)
            {
                Vector3 posLocal = buy.transform.localPosition;
                pos = buy.GetComponent<RectTransform>().sizeDelta;
                buy.GetComponent<RectTransform>().sizeDelta = new Vector2(1335, 200);
                buy.transform.localPosition = posLocal;
            }
            else if (BattleUIPackage.Instance != null)
            {
                Vector3 posLocal = buy.transform.localPosition;
                pos = buy.GetComponent<RectTransform>().sizeDelta;
                buy.GetComponent<RectTransform>().sizeDelta = new Vector2(1335, 200);
                buy.transform.localPosition = posLocal;
            }

        }
        switch (SDKManager.Instance.PayButtonType)
        {
            case SDKManager.PayButtonTypeEnum.Buy:
                buy.transform.FindChild("BuyIcon").GetComponent<Image>().sprite = GetIcon("lijigoumai");
                break;
            case SDKManager.PayButtonTypeEnum.Select:
                buy.transform.FindChild("BuyIcon").GetComponent<Image>().sprite = GetIcon("lijixuangou");
                break;
            case SDKManager.PayButtonTypeEnum.Reward:
                buy.transform.FindChild("BuyIcon").GetComponent<Image>().sprite = GetIcon("lijilingqu");
                break;
        }
        // A zero price overrides the pay-type icon set just above, hides price and close, and
        // shows the free banner.
        if (ShopController.GetItemPrice(ShowShopItem()) == 0)
        {
            price.gameObject.SetActive(false);
            close.SetActive(false);
            buy.transform.FindChild("BuyIcon").GetComponent<Image>().sprite = GetIcon("lijilingqu");
            free.SetActive(true);
        }
        else
        {
            if (SDKManager.Instance.IsShowPrice)
            {
                price.gameObject.SetActive(true);
            }
            else
            {
                price.gameObject.SetActive(false);
            }
            free.SetActive(false);
            // ImageAlpha is on a 0 to 255 scale and divided by 255; e.g. 128 gives an alpha of
            // about 0.502.
            int alpha = SDKManager.Instance.ImageAlpha;
            Text text = price.transform.FindChild("PriceValue").transform.GetComponent<Text>();
            text.color = new Color(text.color.r, text.color.g, text.color.b, alpha / 255.0f);
            for (int i = 0; i < text.transform.childCount; i++)
            {
                Image image = text.transform.GetChild(i).GetComponent<Image>();
                // Child images take the text's RGB, not their own, along with the shared alpha.
                image.color = new Color(text.color.r, text.color.g, text.color.b, alpha / 255.0f);
            }
            switch (SDKManager.Instance.TextSize)
            {
                case SDKManager.TextSizeEume.Normal:
                    price.transform.localScale = Vector3.one;
                    price.transform.GetComponent<Image>().enabled = true;
                    break;
                case SDKManager.TextSizeEume.Small:
                    // Small shows the price block at half scale and hides its background image.
                    price.transform.localScale = Vector3.one / 2;
                    price.transform.GetComponent<Image>().enabled = false;
                    break;
            }
            Image closeImage = close.transform.GetComponent<Image>();
            closeImage.color = new Color(closeImage.color.r, closeImage.color.g, closeImage.color.b, alpha / 255.0f);
        }
    }
    ShopDefine ShowShopItem()
    {
        var context = GetComponent<UIContext>();
        if (context != null)
        {
            // Args[0] is the shop id, boxed as int and cast to uint for the config lookup.
            int Shopid = (int)context.Args[0];
            var define = ShopConfigHelper.Instance.Get((uint)Shopid);
            if (context.Args.Length > 1)
            {
                // A present and false second argument closes this popup and opens RechargePackage
                // with the same id; the define is still returned to the caller.
                if (!(bool)context.Args[1])
                {
                    UIManager.Instance.Close();
                    UIManager.Instance.OpenUI("RechargePackage", new object[] { Shopid });
                }
            }
            return define;
        }
        // With no UIContext the popup falls back to shop row 10001.
        Debug.LogError("商店ID为空,初始化默认ID=" + 10001);
        var define1 = ShopConfigHelper.Instance.Get(10001);
        return define1;
    }
    void Show(ShopDefine shopDef)
    {
        List<string> rewardIDs = new List<string>();
        List<string> countList = new List<string>();
        _name.text = shopDef.ShopName;
        Text priceText = price.transform.FindChild("PriceValue").GetComponent<Text>();
        priceText.text = ShopController.GetItemPrice(shopDef).ToString();
        var define = PackageConfigHelper.Instance.Get(shopDef.LinkID);
        // When LinkID is not a package row it is treated as a single equipment level id with count
        // 1.
        if (define == null)
        {
            var euipdefine = EquipLevelConfigHelper.Instance.Get(shopDef.LinkID.ToString());
            rewardIDs.Add(euipdefine.ID.ToString());
            countList.Add("1");
        }
        else
        {
            // RewardID and Count are parallel lists split on '/'; Count needs at least as many
            // parts as RewardID.
            var displitName = define.RewardID.Split('/');
            var countstring = define.Count.Split('/');
            for (int i = 0; i < displitName.Length; ++i)
            {
                rewardIDs.Add(displitName[i]);
                countList.Add(countstring[i]);
            }
        }
        List<string> shownRewardIds = new List<string>();
        foreach (var v in rewardIDs)
        {
            shownRewardIds.Add(v);
        }
        List<string> shownRewardCounts = new List<string>();
        for (int i = 0; i < countList.Count; ++i)
        {
            shownRewardCounts.Add(countList[i]);
        }
        Transform gridOne = grid.FindChild("GridOne");
        Transform gridTwo = grid.FindChild("GridTwo");
        // GridOne is always shown; GridTwo only when there are more than 3 rewards.
        if (shownRewardIds.Count > 3)
        {
            gridOne.gameObject.SetActive(true);
            gridTwo.gameObject.SetActive(true);
        }
        else
        {
            gridOne.gameObject.SetActive(true);
            gridTwo.gameObject.SetActive(false);
        }
        if (shownRewardIds.Count <= 3)
        {
            for (int i = 0; i < shownRewardIds.Count; i++)
            {
                SetIconAndCount(shownRewardIds, shownRewardCounts, i, i, gridOne);
            }
            if (shownRewardIds.Count < gridOne.childCount)
            {
                for (int i = 0; i < gridOne.childCount - shownRewardIds.Count; i++)
                {
                    gridOne.GetChild(shownRewardIds.Count + i).gameObject.SetActive(false);
                }
            }
        }
        else if (shownRewardIds.Count / 6 > 0)
        {
            int first = 3;
            for (int i = 0; i < first; i++)
            {
                SetIconAndCount(shownRewardIds, shownRewardCounts, i, i, gridOne);
            }
            for (int i = first; i < shownRewardIds.Count; i++)
            {
                SetIconAndCount(shownRewardIds, shownRewardCounts, i - first, i, gridTwo);
            }
            for (int i = 0; i < gridOne.childCount - first; i++)
            {
                gridOne.GetChild(first + i).gameObject.SetActive(false);
            }
            if (shownRewardIds.Count - first < gridTwo.childCount)
            {
                for (int j = 0; j < gridTwo.childCount - shownRewardIds.Count + first; j++)
                {
                    gridTwo.GetChild(shownRewardIds.Count - first + j).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Four or five rewards split 2 and the rest; e.g. 5 rewards put 0 and 1 in GridOne and
            // 2 to 4 in GridTwo slots 0 to 2.
            int first = 2;
            for (int i = 0; i < first; i++)
            {
                SetIconAndCount(shownRewardIds, shownRewardCounts, i, i, gridOne);
            }
            for (int i = first; i < shownRewardIds.Count; i++)
            {
                SetIconAndCount(shownRewardIds, shownRewardCounts, i - first, i, gridTwo);
            }
            if (gridOne.childCount > first)
            {
                for (int i = 0; i < gridOne.childCount - first; i++)
                {
                    gridOne.GetChild(first + i).gameObject.SetActive(false);
                }
            }
            if (gridTwo.childCount > shownRewardIds.Count - first)
            {
                for (int j = 0; j < gridTwo.childCount - shownRewardIds.Count + first; j++)
                {
                    gridTwo.GetChild(shownRewardIds.Count - first + j).gameObject.SetActive(false);
                }
            }
            // Turning each GridLayoutGroup off and on again makes it lay its children out anew
            // after slots were shown or hidden.
            gridOne.GetComponent<GridLayoutGroup>().enabled = false;
            gridOne.GetComponent<GridLayoutGroup>().enabled = true;
            gridTwo.GetComponent<GridLayoutGroup>().enabled = false;
            gridTwo.GetComponent<GridLayoutGroup>().enabled = true;
        }
    }
    /// <summary>
    /// 设置每个物品的图标和数量
    /// </summary>
    /// <param name="initIndex">容器内的位置</param>
    /// <param name="index">列表全局位置</param>
    /// <param name="trans">卡片容器</param>
    void SetIconAndCount(List<string> rewardIDs, List<string> countList, int initIndex, int index, Transform trans)
    {

        // initIndex is the slot inside trans; index picks the reward in the full lists, which
        // differ once rewards spill into GridTwo.
        var childTrans = UITools.GetChildInstantiate(initIndex, trans);
        UITools.AddChild(childTrans.gameObject, trans);
        Text countText = childTrans.FindChild("Text").GetComponent<Text>();
        // The count is set before the lookup, so it shows even if no config matches the id.
        countText.text = "×" + countList[index];
        // Lookup order is item config, then equipment level by string id, then actor config with
        // its head icon; uint.Parse throws on a non-numeric id.
        var define = ItemConfigHelper.Instance.Get(uint.Parse(rewardIDs[index]));
        if (define != null)
        {
            childTrans.name = define.ID.ToString();
            childTrans.FindChild("Icon").GetComponent<Image>().sprite = GetIcon(define.IconName);
        }
        else
        {
            var equipdefine = EquipLevelConfigHelper.Instance.Get(rewardIDs[index]);
            if (equipdefine != null)
            {
                childTrans.name = equipdefine.ID.ToString();
                childTrans.FindChild("Icon").GetComponent<Image>().sprite = GetIcon(equipdefine.IconName);
                return;
            }

            var actordefine = ActorConfigHelper.Instance.Get(uint.Parse(rewardIDs[index]));
            if (actordefine != null)
            {
                childTrans.name = actordefine.ID.ToString();
                childTrans.FindChild("Icon").GetComponent<Image>().sprite = GetIcon(actordefine.HeadIcon);
            }
        }
    }
    /// <summary>
    /// Linear search by sprite name; returns null and logs when no sprite matches.
    /// </summary>
    Sprite GetIcon(string iconName)
    {
        for (int i = 0; i < itemIcon.Count; ++i)
        {
            if (itemIcon[i].name == iconName)
                return itemIcon[i];
        }
        Logger.Error("NotFind ShopItem Iconsprite!!" + "[" + iconName + "]");
        return null;
    }
}
