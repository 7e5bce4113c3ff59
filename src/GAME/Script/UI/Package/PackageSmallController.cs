/*
 * Drives a small NGUI package popup that either lists a package's rewards in two rows (Show) or
 * shows one item with its count (ShowContent), and grants the purchase. Both entry points first
 * run InitOnSDK, which styles the price, close and buy controls from SDKManager settings and, with
 * IsButtonBigRange, enlarges the buy button after saving its size. When isFree is set, a random
 * gold bonus is stored in goldCount and shown on the Gift object. Buying passes through
 * ShopController.CheckBuy into ReloadAndSave, which saves the package, adds goldCount to the saved
 * Gold, hides the popup and restores the button size. Closing does the same cleanup without
 * saving.
 */
using UnityEngine;
using System.Collections.Generic;
using gamedef;

public class PackageSmallController : MonoBehaviour
{
    private GameObject buy;
    private GameObject close;
    private Transform grid;
    private UILabel _name;
    private UILabel price;
    private ShopDefine shop_Def;
    private GameObject free;
    private GameObject gift;
    private UISprite itemIcon;
    private GameObject priceImage;
    /// <summary>
    /// Bonus gold from a free show. Random.Range with int bounds excludes the upper one, so the
    /// value is 1000 to 1999; it is cleared to 0 on close and after saving.
    /// </summary>
    private float goldCount;

    /// <summary>
    /// Width (x) and height (y) of the Buy sprite before InitOnSDK enlarged it; CloseUI and
    /// ReloadAndSave write them back.
    /// </summary>
    private Vector2 pos;
    /// <summary>
    /// Buy and PriceImage are found through UITools.RecursiveSearch, while the other controls use
    /// FindChild on this transform.
    /// </summary>
    void Awake()
    {
        grid = transform.FindChild("Grid");
        buy = UITools.RecursiveSearch(transform, "Buy").gameObject;
        close = transform.FindChild("Close").gameObject;
        _name = transform.FindChild("Name").GetComponent<UILabel>();
        price = transform.FindChild("Price").GetComponent<UILabel>();
        free = transform.FindChild("Free").gameObject;
        gift = transform.FindChild("Gift").gameObject;
        itemIcon = transform.FindChild("ItemIcon").GetComponent<UISprite>();
        priceImage = UITools.RecursiveSearch(transform, "PriceImage").gameObject;
        //隐藏界面到屏幕外
        transform.localPosition = Vector3.back * 1500;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    void CloseUI(GameObject go)
    {
        // Clearing goldCount means a bonus that was shown but not claimed is never added to Gold.
        goldCount = 0;
        gameObject.SetActive(false);
        // Runs the callback from BattleUIPackage, such as the one PackageItemBuyToNGUI sets after
        // a purchase.
        if (BaseSingleton<BattleUIPackage>.Instance.buyCall != null)
        {
            BaseSingleton<BattleUIPackage>.Instance.buyCall();
        }
        // The local position is read before resizing and written back afterwards, so restoring the
        // size from pos leaves the button where it was.
        if (BaseSingleton<SDKManager>.Instance.IsButtonBigRange)
        {
            Vector3 position = buy.transform.localPosition; //临时记录buy的位置
            buy.GetComponent<UISprite>().height = (int)pos.y;
            buy.GetComponent<UISprite>().width = (int)pos.x;
            buy.transform.localPosition = position;
        }
    }

    void BuyItem(GameObject go)
    {
        // The price is read at click time, not cached from Show. isOpen is false only for a zero
        // price.
        var isOpen = (ShopController.GetItemPrice(shop_Def) == 0) ? false : true;
        ShopController.CheckBuy(shop_Def, ShopController.GetItemPrice(shop_Def), (ConsumeType)shop_Def.ConsumeType, () =>
        {
            ReloadAndSave();
            // On success, buyCall runs only for a zero-price package; a paid purchase closes
            // through ReloadAndSave without it.
            if (ShopController.GetItemPrice(shop_Def) == 0 && BaseSingleton<BattleUIPackage>.Instance.buyCall != null)
            {
                BaseSingleton<BattleUIPackage>.Instance.buyCall();
            }
        }, isOpen, () =>
        {
            // The second callback given to CheckBuy acts only for a zero-price package, granting
            // it and calling buyCall the same way.
            if (ShopController.GetItemPrice(shop_Def) == 0)
            {
                ReloadAndSave();
                if (BaseSingleton<BattleUIPackage>.Instance.buyCall != null)
                {
                    BaseSingleton<BattleUIPackage>.Instance.buyCall();
                }
            }
        });
    }



    void ReloadAndSave()
    {
        GoodsItem.SavePackage(shop_Def);
        // Adds the bonus to the stored Gold. With 500 saved and goldCount 1500, 2000 is saved;
        // without isFree, goldCount is 0 and Gold is written back unchanged.
        int nowGold = BaseSingleton<SaveDataManager>.Instance.Get<int>("Gold");
        nowGold += (int)goldCount;
        BaseSingleton<SaveDataManager>.Instance.Save(nowGold, "Gold");
        // Reset after saving so the same bonus cannot be added twice.
        goldCount = 0;
        gameObject.SetActive(false);
        if (BaseSingleton<SDKManager>.Instance.IsButtonBigRange)
        {
            Vector3 position = buy.transform.localPosition; //临时记录buy的位置
            buy.GetComponent<UISprite>().height = (int)pos.y;
            buy.GetComponent<UISprite>().width = (int)pos.x;
            buy.transform.localPosition = position;
        }
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="shopDef"></param>
    /// <param name="isFree"></param>
    public void Show(ShopDefine shopDef, bool isFree = false)
    {

        // BuyItem and CloseUI read the shop_Def field, so they act on the package from the latest
        // show call that passed the null check.
        InitOnSDK(shopDef);
        UIEventListener.Get(buy).onClick = BuyItem;
        UIEventListener.Get(close).onClick = CloseUI;
        if (shopDef == null)
        {
            return;
        }
        grid.gameObject.SetActive(true);
        // List mode: the reward grid is shown and the single-item icon used by ShowContent is
        // hidden.
        itemIcon.gameObject.SetActive(false);
        gift.SetActive(isFree);


        if (isFree)
        {
            goldCount = Random.Range(1000, 2000);
            UILabel giftCount = gift.transform.FindChild("GiftCount").GetComponent<UILabel>();
            giftCount.text = string.Format("{0}金币", goldCount);
        }


        shop_Def = shopDef;
        _name.text = shopDef.ShopName;

        price.text = ShopController.GetItemPrice(shopDef).ToString();
        var packageDef = PackageConfigHelper.Instance.Get(shopDef.LinkID);

        // No GiveItemID entry is appended here; only the RewardID and Count pairs appear, and both
        // need the same number of '/' parts.
        string[] rewardIDs = packageDef.RewardID.Split('/');
        string[] counts = packageDef.Count.Split('/');
        List<string> rewardID = new List<string>();
        foreach (var VARIABLE in rewardIDs)
        {
            rewardID.Add(VARIABLE);
        }
        List<string> countList = new List<string>();
        for (int i = 0; i < counts.Length; i++)
        {
            countList.Add(counts[i]);
        }

        #region 添加一个判断，奖励个数大于3时处理

        var gridOne = grid.FindChild("GridOne");
        var gridTwo = grid.FindChild("GridTwo");

        if (rewardID.Count > 3)//如果奖励个数大于3 则排第二排
        {
            gridOne.gameObject.SetActive(true);
            gridTwo.gameObject.SetActive(true);
        }
        else
        {
            gridOne.gameObject.SetActive(true);
            gridTwo.gameObject.SetActive(false);
        }

        #endregion

        #region 根据奖励个数的不同，进行不同排序
        //如果奖励个数不大于3 则将其全部排列在第一排
        if (rewardID.Count <= 3)
        {
            for (int i = 0; i < rewardID.Count; i++)
            {
                SetIconAndCount(rewardID, countList, i, i, gridOne);
            }
            // Slots are reactivated explicitly because an earlier Show with fewer rewards hid them
            // in the loops below.
            for (int i = 0; i < rewardID.Count; i++)
            {
                gridOne.GetChild(i).gameObject.SetActive(true);
            }
            if (rewardID.Count < gridOne.childCount)
            {
                for (int i = 0; i < gridOne.childCount - rewardID.Count; i++)
                {
                    gridOne.GetChild(rewardID.Count + i).gameObject.SetActive(false);
                }
            }
        }
        //如果奖励个数大于3 且大于6
        else if (rewardID.Count / 6 > 0)
        {
            //实例第一行
            int firstLine = 3;
            // Taken from six rewards up, six included: three on row one and the rest on row two.
            // With 7 rewards, rewards 3 to 6 land at row-two positions 0 to 3.
            for (int i = 0; i < firstLine; i++)
            {
                SetIconAndCount(rewardID, countList, i, i, gridOne);
            }

            //实例第二行
            for (int i = firstLine; i < rewardID.Count; i++)
            {
                SetIconAndCount(rewardID, countList, i - firstLine, i, gridTwo);
            }

            for (int i = 0; i < firstLine; i++)
            {
                gridOne.GetChild(i).gameObject.SetActive(true);
            }
            for (int i = 0; i < rewardID.Count - firstLine; i++)
            {
                gridTwo.GetChild(i).gameObject.SetActive(true);
            }

            for (int i = 0; i < gridOne.childCount - firstLine; i++)
            {
                gridOne.GetChild(firstLine + i).gameObject.SetActive(false);
            }

            // With 7 rewards and 6 row-two children, 6 - 7 + 3 = 2 children (4 and 5) are hidden.
            if (rewardID.Count - firstLine < gridTwo.childCount)
            {
                for (int i = 0; i < gridTwo.childCount - rewardID.Count + firstLine; i++)
                {
                    gridTwo.GetChild(rewardID.Count - firstLine + i).gameObject.SetActive(false);
                }
            }
        }
        //如果奖励个数大于3 且小于6
        else
        {
            //实例第一行
            int firstLine = 2;
            // Four or five rewards split as two on row one and two or three on row two. With 4
            // rewards, rewards 2 and 3 sit at row-two positions 0 and 1.
            for (int i = 0; i < firstLine; i++)
            {
                SetIconAndCount(rewardID, countList, i, i, gridOne);
            }
            //实例第二行
            for (int i = firstLine; i < rewardID.Count; i++)
            {
                SetIconAndCount(rewardID, countList, i - firstLine, i, gridTwo);
            }
            //满足第一二行为1/2关系时，显示
            for (int i = 0; i < firstLine; i++)
            {
                gridOne.GetChild(i).gameObject.SetActive(true);

            }
            //显示第二行主动修改
            for (int i = 0; i < rewardID.Count - firstLine; i++)
            {
                gridTwo.GetChild(i).gameObject.SetActive(true);

            }
            if (gridOne.childCount > firstLine)
            {
                for (int i = 0; i < gridOne.childCount - firstLine; i++)
                {
                    gridOne.GetChild(firstLine + i).gameObject.SetActive(false);
                }
            }
            if (gridTwo.childCount > rewardID.Count - firstLine)
            {
                for (int i = 0; i < gridTwo.childCount - rewardID.Count + firstLine; i++)
                {
                    gridTwo.GetChild(rewardID.Count - firstLine + i).gameObject.SetActive(false);
                }
            }
        }
        #endregion

        // Arranges the outer grid and both rows again after their children were shown or hidden.
        grid.GetComponent<UIGrid>().Reposition();
        gridOne.GetComponent<UIGrid>().Reposition();
        gridTwo.GetComponent<UIGrid>().Reposition();
    }

    public void ShowContent(ShopDefine shopDef, bool isFree = false)
    {
        InitOnSDK(shopDef);
        UIEventListener.Get(buy).onClick = BuyItem;
        UIEventListener.Get(close).onClick = CloseUI;
        if (shopDef == null)
        {
            return;
        }
        // Single-item mode: the reward grid is hidden, and the icon plus count come straight from
        // the ShopDefine, with no package config lookup.
        grid.gameObject.SetActive(false);
        itemIcon.gameObject.SetActive(true);
        gift.SetActive(isFree);


        // Same bonus handling as Show: a value from 1000 to 1999 is shown on the Gift label and
        // granted later by ReloadAndSave.
        if (isFree)
        {
            goldCount = Random.Range(1000, 2000);
            UILabel giftCount = gift.transform.FindChild("GiftCount").GetComponent<UILabel>();
            giftCount.text = string.Format("{0}金币", goldCount);
        }


        shop_Def = shopDef;
        _name.text = shopDef.ShopName;

        price.text = ShopController.GetItemPrice(shopDef).ToString();
        itemIcon.spriteName = shopDef.IconName;
        itemIcon.transform.FindChild("ItemCount").GetComponent<UILabel>().text = "×" + shopDef.Count;


    }

    /// <summary>
    /// Runs on every show before anything else. With IsButtonBigRange, it records the Buy sprite's
    /// size in pos and sets it to 1335 by 200 while keeping the local position.
    /// </summary>
    private void InitOnSDK(ShopDefine shopDef)
    {
        if (BaseSingleton<SDKManager>.Instance.IsButtonBigRange)
        {
            Vector3 position = buy.transform.localPosition; //临时记录buy的位置
            pos = new Vector2(buy.GetComponent<UISprite>().width, buy.GetComponent<UISprite>().height);
            buy.GetComponent<UISprite>().height = 200;
            buy.GetComponent<UISprite>().width = 1335;
            buy.transform.localPosition = position;
        }

        // A zero price switches to claim mode: the price, price image and close button are hidden,
        // Free is shown, and BuyIcon gets sprite "lijilingqu". With the close button hidden,
        // CloseUI cannot be reached from it.
        if (ShopController.GetItemPrice(shopDef) == 0)
        {
            UILabel priceUI = price.GetComponent<UILabel>();
            priceUI.gameObject.SetActive(false);
            priceImage.SetActive(false);
            free.SetActive(true);
            close.SetActive(false);
            UISprite BuySprite = UITools.RecursiveSearch(transform, "BuyIcon").GetComponent<UISprite>();
            BuySprite.spriteName = "lijilingqu";
        }
        else
        {
            // IsShowPrice controls whether the price label is shown; priceImage is decided again
            // by TextSize below.
            if (BaseSingleton<SDKManager>.Instance.IsShowPrice)
            {
                price.gameObject.SetActive(true);
                price.gameObject.SetActive(true);
            }
            else
            {
                price.gameObject.SetActive(false);
                priceImage.SetActive(false);
            }

            free.SetActive(false);
            close.SetActive(true);
            // ImageAlpha is a 0 to 255 value scaled to the 0 to 1 color alpha, so 128 gives 128 /
            // 255 ≈ 0.50. It is applied to the price label and the close button, keeping their
            // RGB.
            int alpha = BaseSingleton<SDKManager>.Instance.ImageAlpha;

            UILabel priceUI = price.GetComponent<UILabel>();
            priceUI.color = new Color(priceUI.color.r, priceUI.color.g, priceUI.color.b, (float)alpha / (float)255);

            // Normal keeps scale 1 and shows the price image, while Small halves the scale and
            // hides it. For these two values, TextSize overrides the hiding done in the
            // IsShowPrice branch, and the second switch sets priceImage the same way again.
            switch (BaseSingleton<SDKManager>.Instance.TextSize)
            {
                case SDKManager.TextSizeEume.Normal:
                    price.transform.localScale = Vector3.one;
                    priceImage.SetActive(true);
                    break;
                case SDKManager.TextSizeEume.Small:
                    price.transform.localScale = Vector3.one / 2;
                    priceImage.SetActive(false);
                    break;
            }



            UISprite closeUI = close.transform.GetComponent<UISprite>();
            closeUI.color = new Color(closeUI.color.r, closeUI.color.g, closeUI.color.b, (float)alpha / (float)255);

            SDKManager.PayButtonTypeEnum type = BaseSingleton<SDKManager>.Instance.PayButtonType;
            UISprite BuyUI = UITools.RecursiveSearch(transform, "BuyIcon").GetComponent<UISprite>();
            // Picks the BuyIcon sprite from PayButtonType. An unlisted value keeps the previous
            // sprite, which can be "lijilingqu" from an earlier zero-price show.
            switch (type)
            {
                case SDKManager.PayButtonTypeEnum.Buy:
                    BuyUI.spriteName = "lijigoumai";
                    break;
                case SDKManager.PayButtonTypeEnum.Select:
                    BuyUI.spriteName = "lijixuangou";
                    break;
                case SDKManager.PayButtonTypeEnum.Reward:
                    BuyUI.spriteName = "lijilingqu";
                    break;
                default:
                    break;
            }
            switch (BaseSingleton<SDKManager>.Instance.TextSize)
            {
                case SDKManager.TextSizeEume.Normal:
                    priceImage.SetActive(true);
                    break;
                case SDKManager.TextSizeEume.Small:
                    priceImage.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the icon and count.
    /// </summary>
    /// <param name="rewardIDs">Reward I ds.</param>
    /// <param name="index">Index.</param>
    /// <param name="trans">Trans.</param>
    private void SetIconAndCount(List<string> rewardIDs, List<string> countList, int initIndex, int index, Transform trans)
    {
        // initIndex is the slot within the target row, and index is the position in the reward and
        // count lists.
        Transform tf = UITools.GetChildInstantiate(initIndex, trans);

        UITools.AddChild(tf.gameObject, trans, 1f);

        UILabel _count = tf.FindChild("Text").GetComponent<UILabel>();
        _count.text = "×" + countList[index];
        // Tries item, then equipment level, then actor, and the first match names the slot and
        // sets the sprite name. With no match, only the count is shown. IDs must parse as uint.
        ItemDefine itemData = ItemConfigHelper.Instance.Get(uint.Parse(rewardIDs[index]));
        if (itemData != null)
        {
            tf.name = itemData.ID.ToString();
            tf.FindChild("Icon").GetComponent<UISprite>().spriteName = itemData.IconName;
            return;
        }
        EquipLevelDefine def = EquipLevelConfigHelper.Instance.Get(rewardIDs[index]);
        if (def != null)
        {
            tf.name = def.ID.ToString();
            tf.FindChild("Icon").GetComponent<UISprite>().spriteName = def.IconName;
            return;
        }
        ActorDefine actorDef = ActorConfigHelper.Instance.Get(uint.Parse(rewardIDs[index]));
        if (actorDef != null)
        {
            tf.name = actorDef.ID.ToString();
            tf.FindChild("Icon").GetComponent<UISprite>().spriteName = actorDef.HeadIcon;
            return;
        }
    }
}
