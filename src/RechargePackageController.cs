/*
 * Shows one shop package in a popup and handles buying or closing it. Start reads the shop id from
 * the UIContext Args, applies the SDKManager presentation settings and fills the panel through
 * Show; it binds the buy and close buttons only after that. Show's package-type styling runs after
 * the SDK styling and overrides the buy icon and price image. Buying goes through
 * ShopController.CheckBuy: its success callback saves the package, runs MainTownController.buyCall
 * and starts PlayEffect, which closes the panel after the particle effect. Closing restores
 * Time.timeScale and the mask, handles new-guide step 12 and then runs closeCall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using gamedef;
using UnityEngine;
using UnityEngine.UI;
using SocialPlatform;

public class RechargePackageController : BaseSingleton<RechargePackageController>
{
    /// <summary>
    /// GetIcon searches this array by sprite name, so every title, reward and button icon must be
    /// in it.
    /// </summary>
    public Sprite[] allIcons;
    private Image titleName;
    private Text desc;
    private Text actorName;
    private Transform grid;
    private Image bigItem;
    private Text bigCount;
    private Text price;
    private GameObject buy;
    private GameObject close;
    private GameObject priceImage;

    /// <summary>
    /// Set by Show once the shop entry is found; the buy callback and PlayEffect read it.
    /// </summary>
    private ShopDefine def;

    private Transform effect;
    private GameObject hand;
    /// <summary>
    /// Invoked at the end of the close handler, after the panel has been closed.
    /// </summary>
    public Action closeCall;
    private Vector2 pos;

    void Awake() 
    {
        base.Awake();
        titleName = transform.FindChild("Name").GetComponent<Image>();
        bigItem = UITools.RecursiveSearch(transform, "BigIcon").GetComponent<Image>();
        bigCount = UITools.RecursiveSearch(transform, "BigCount").GetComponent<Text>();
        actorName = UITools.RecursiveSearch(transform, "ActorName").GetComponent<Text>();
        desc = UITools.RecursiveSearch(transform, "Desc").GetComponent<Text>();
        price = transform.FindChild("Price").GetComponent<Text>();
        grid = transform.FindChild("Grid");
        buy = transform.FindChild("Buy").gameObject;
        close = transform.FindChild("Close").gameObject;
        priceImage = transform.FindChild("PriceImage").gameObject;
        effect = UITools.RecursiveSearch(transform, "Boost_liqu");
        hand = UITools.RecursiveSearch(transform, "Hand").gameObject;
    }
	
	// Use this for initialization
	void Start () 
    {
        // Runs before Show, so SetPanelView for Black or Gray packages replaces the buy icon
        // chosen here.
        SDKPackage();
        if(BaseSingleton<GameStartContoller>.Instance!=null)
        {
            // The mask is shown while the panel is open; both the close handler and OnClickBuy
            // hide it again.
            BaseSingleton<GameStartContoller>.Instance.infoGUI.maskAll.SetActive(true);
        }
        if (LocalMode.Instance.NewGuideID == 12 && BaseSingleton<NewGuideController>.Instance != null)
        {
            hand.SetActive(false);
        }

        transform.localPosition = Vector3.back * 1500;

        UIContext context = GetComponent<UIContext>();

        // Without a UIContext the panel keeps only the SDK styling, and its buttons are never
        // bound.
        if (context == null)
        {
            return;
        }

        // Args must be an object[] whose first element is a boxed int; unboxing a different
        // numeric type throws.
        int goodId = (int)(context.Args as object[])[0];
        Show((uint)goodId);

        UIEventListenerForUGUI.Get(buy).onClick = OnClickBuy;
        UIEventListenerForUGUI.Get(close).onClick = go =>
        {
            Time.timeScale = 1;
            if (BaseSingleton<GameStartContoller>.Instance != null)
            {
                BaseSingleton<GameStartContoller>.Instance.infoGUI.maskAll.SetActive(false);
            }

            // At guide step 12, with the NewGuide panel present, this panel and the guide close by
            // name, the step is saved and Register opens. Otherwise the parameterless Close is
            // used.
            if (LocalMode.Instance.NewGuideID == 12 && BaseSingleton<UIManager>.Instance.canvas.transform.FindChild("NewGuide")!=null)
            {
                BaseSingleton<UIManager>.Instance.Close("RechargePackage");
                BaseSingleton<UIManager>.Instance.Close("NewGuide");
                BaseSingleton<SaveDataManager>.Instance.Save<int>((int)LocalMode.Instance.NewGuideID, "NewGuide");
                BaseSingleton<UIManager>.Instance.OpenUI("Register",null);
                BaseSingleton<GameMain>.Instance.hasOpen = false;
            }
            else
            {
                BaseSingleton<UIManager>.Instance.Close();
            }
            if (closeCall != null)
            {
                closeCall();
            }
        };
    }

    private void SDKPackage()
    {
        SDKManager.PayButtonTypeEnum type = BaseSingleton<SDKManager>.Instance.PayButtonType;
        switch(type)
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

        if(BaseSingleton<SDKManager>.Instance.IsButtonBigRange)
        {
            Vector3 pos = buy.transform.localPosition;
            this.pos = buy.GetComponent<RectTransform>().sizeDelta;
            // The button is enlarged to 1335 by 200. Its localPosition is read first and written
            // back afterwards.
            buy.GetComponent<RectTransform>().sizeDelta = new Vector2(1335,200);
            buy.transform.localPosition = pos;
        }

        if (BaseSingleton<SDKManager>.Instance.IsShowPrice)
        {
            price.gameObject.SetActive(true);
        }
        else
        {
            price.gameObject.SetActive(false);
            priceImage.SetActive(false);
        }

        // ImageAlpha is on a 0 to 255 scale and becomes 0 to 1 here, so 128 gives about 0.502. The
        // price text's child Images take the text's RGB, not their own, with this alpha.
        int alpha = BaseSingleton<SDKManager>.Instance.ImageAlpha;
        
        Text t = price.transform.GetComponent<Text>();
        t.color = new Color(t.color.r, t.color.g, t.color.b, alpha / 255f);
        for (int i = 0; i < t.transform.childCount; i++)
        {
            Image child = t.transform.GetChild(i).GetComponent<Image>();
            child.color = new Color(t.color.r, t.color.g, t.color.b, alpha / 255f);
        }

        SDKManager.TextSizeEume textEume = BaseSingleton<SDKManager>.Instance.TextSize;

        switch(textEume)
        {
            // Normal turns priceImage on even when the IsShowPrice branch above turned it off.
            // Small halves the price text and hides priceImage.
            case SDKManager.TextSizeEume.Normal:
                t.transform.localScale = Vector3.one;
                priceImage.SetActive(true);
                break;
            case SDKManager.TextSizeEume.Small:
                t.transform.localScale = Vector3.one / 2f;
                priceImage.SetActive(false);
                break;
        }


        Image imgClose = close.transform.GetComponent<Image>();
        imgClose.color = new Color(imgClose.color.r, imgClose.color.g, imgClose.color.b, alpha / 255f);


    }

    /// <summary>
    /// Keeps a Text and the Text on its first child identical, so every Text passed here needs such
    /// a child.
    /// </summary>
    void SetText(Text t,string content)
    {
        t.text = content;
        t.transform.GetChild(0).GetComponent<Text>().text = content;
    }

    void Show(uint id)
    {
        ShopDefine goodsItem = ShopConfigHelper.Instance.Get(id);
        if (goodsItem == null) return;
        def = goodsItem;
        titleName.sprite = GetIcon(goodsItem.IconName);
        // ShopName is split on '/', so "A/B" puts A in desc and B in actorName. desc is hidden
        // when ShopName is empty.
        desc.gameObject.SetActive(goodsItem.ShopName != string.Empty);
        string[] sn = goodsItem.ShopName.Split('/');
        SetText(desc, sn[0]);
        SetText(actorName, sn[1]);

        PackageDefine package = PackageConfigHelper.Instance.Get(goodsItem.LinkID);
        if (package == null) return;
        //礼包
        string[] rewardIds = package.RewardID.Split('/');
        // RewardID and Count are parallel slash lists. RewardID "101/102" with Count "5/1" gives
        // slot 0 icon 101 with "X5" and slot 1 icon 102 with "X1". Rewards beyond the grid's child
        // count are dropped, and unused slots are left as they are.
        string[] count = package.Count.Split('/');

        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (i >= grid.childCount) break;
            Image icon = grid.GetChild(i).FindChild("Icon").GetComponent<Image>();
            Text num = grid.GetChild(i).FindChild("Count").GetComponent<Text>();

            SetInfomation(icon, uint.Parse(rewardIds[i]));
            SetText(num, "X" + count[i]);
        }
        //右上角奖励
        if (package.GiveItemID == "-1") return;
        // A GiveItemID of "-1" has already returned above, so the price text, panel style and
        // currency icon below are only set for packages with a bonus item. "201/3" shows item 201
        // with "X3", and "201" alone hides the count.
        string[] bigItemInfo = package.GiveItemID.Split('/');
        SetInfomation(bigItem, uint.Parse(bigItemInfo[0]));
        if (bigItemInfo.Length > 1)
        {
            SetText(bigCount, "X" + bigItemInfo[1]);
        }
        else
        {
            bigCount.gameObject.SetActive(false);
        }
        //代币数量和货币类型

        price.text = ShopController.GetItemPrice(goodsItem).ToString();

        //设置页面样式-------------------------------------------------------------
        SetPanelView((PackageType)package.HostType);
        // Only the currency child under the price that matches ConsumeType is switched on; the
        // others keep their prefab state.
        switch ((ConsumeType)goodsItem.ConsumeType)
        {
            case ConsumeType.Rmb:
                Transform rmb = price.transform.FindChild("Rmb");
                rmb.gameObject.SetActive(true);
                break;
            case ConsumeType.Diamond:
                Transform diamond = price.transform.FindChild("Diamod");
                diamond.gameObject.SetActive(true);
                break;
            case ConsumeType.Gold:
                Transform gold = price.transform.FindChild("Gold");
                gold.gameObject.SetActive(true);
                break;
        }
    }

    Sprite GetIcon(string iconName)
    {
        foreach (Sprite sprite in allIcons)
        {
            // The first matching name wins. With no match, the error is logged and null is
            // returned, which clears the target sprite.
            if (sprite.name == iconName) return sprite;
        }
        Logger.Error("NotFind ShopItem Iconsprite!![" + iconName + "]");
        return null;
    }

    void SetInfomation(Image icon, uint id)
    {
        // The id is tried as an item, then as an equipment level keyed by its decimal string, then
        // as an actor using HeadIcon. If none match, the icon keeps its current sprite.
        ItemDefine item = ItemConfigHelper.Instance.Get(id);

        if (item != null)
        {
            icon.sprite = GetIcon(item.IconName);
            return;
        }

        EquipLevelDefine equip = EquipLevelConfigHelper.Instance.Get(id.ToString());
        if (equip != null)
        {
            icon.sprite = GetIcon(equip.IconName);
            return;
        }

        ActorDefine actor = ActorConfigHelper.Instance.Get(id);
        if (actor != null)
        {
            icon.sprite = GetIcon(actor.HeadIcon);
            return;
        }
    }

    void OnClickBuy(GameObject go) 
    {
        // With timeScale back at 1, the WaitForSeconds in PlayEffect advances. The mask is hidden
        // before CheckBuy, whatever its outcome.
        Time.timeScale = 1;
        if (BaseSingleton<GameStartContoller>.Instance != null)
        {
            BaseSingleton<GameStartContoller>.Instance.infoGUI.maskAll.SetActive(false);
        }
        ShopController.CheckBuy(def, ShopController.GetItemPrice(def), (ConsumeType)def.ConsumeType, () =>
        {
            if(def.ID == 60003 || def.ID == 60004)
            {
                BaseSingleton<SaveDataManager>.Instance.Save<string>(def.ID.ToString(), "BattlePackage");
            }

            BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.libao_lingqu);
            go.GetComponent<Image>().raycastTarget = false;
            BaseSingleton<SaveDataManager>.Instance.Save<int>(BaseSingleton<MainTownController>.Instance.switchActor.currentID, "CurrentActor");
            GoodsItem.SavePackage(def);

            StartCoroutine(PlayEffect());
            // buyCall runs once per purchase and is then set to null.
            if (BaseSingleton<MainTownController>.Instance != null && BaseSingleton<MainTownController>.Instance.buyCall != null)
            {
                BaseSingleton<MainTownController>.Instance.buyCall();
                BaseSingleton<MainTownController>.Instance.buyCall = null;
            }
        }, false, () => { });
    }

    private IEnumerator PlayEffect()
    {
        // Package link 800001 also hides the firstRecharge object and saves the FirstRecharge flag
        // as 1.
        if(def.LinkID == 800001)
        {
            BaseSingleton<MainTownController>.Instance.firstRecharge.SetActive(false);
            BaseSingleton<SaveDataManager>.Instance.Save<int>(1, "FirstRecharge");
        }
        
        GlobalEvent.DispatchBuySuccess();

        effect.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(effect.GetComponent<ParticleSystem>().duration);

        // In the guide case, the panel and the guide close by name, and the parameterless Close
        // below still runs afterwards.
        if (LocalMode.Instance.NewGuideID == 12 && BaseSingleton<UIManager>.Instance.canvas.transform.FindChild("NewGuide") != null)
        {
            BaseSingleton<UIManager>.Instance.Close("RechargePackage");
            BaseSingleton<SaveDataManager>.Instance.Save<int>((int)LocalMode.Instance.NewGuideID, "NewGuide");
            BaseSingleton<UIManager>.Instance.Close("NewGuide");
            BaseSingleton<UIManager>.Instance.OpenUI("Register", null);
            BaseSingleton<GameMain>.Instance.hasOpen = false;
        }

        BaseSingleton<UIManager>.Instance.Close();
    }

    private void SetPanelView(PackageType type)
    {
        // Black and Gray both swap the buy icon, hide priceImage, move the price to (370, -132.8),
        // scale it to 0.6, and set the price and close CanvasGroup alpha to 0.2. Black also hides
        // the price and close button for 3 seconds. Both objects need a CanvasGroup.
        if(type == PackageType.Black)
        {
            buy.transform.GetChild(0).GetComponent<Image>().sprite = GetIcon("lijilingqu");
            priceImage.SetActive(false);
            price.transform.localPosition = new Vector3(370,-132.8f,0);
            price.transform.localScale = Vector3.one * 0.6f;
            price.GetComponent<CanvasGroup>().alpha = 0.2f;
            close.GetComponent<CanvasGroup>().alpha = 0.2f;
            StartCoroutine(WaitShow(3));
        }else if(type == PackageType.Gray)
        {
            buy.transform.GetChild(0).GetComponent<Image>().sprite = GetIcon("lijixuangou");
            priceImage.SetActive(false);
            price.transform.localPosition = new Vector3(370, -132.8f, 0);
            price.transform.localScale = Vector3.one * 0.6f;
            price.GetComponent<CanvasGroup>().alpha = 0.2f;
            close.GetComponent<CanvasGroup>().alpha = 0.2f;
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the price and close button
    /// stay hidden.
    /// </summary>
    private IEnumerator WaitShow(int time)
    {
        price.gameObject.SetActive(false);
        close.SetActive(false);

        yield return new WaitForSeconds(time);

        price.gameObject.SetActive(true);
        close.SetActive(true);
    }
}
