/*
 * Fills and runs the large gift-pack panel. Show reads a ShopDefine and its linked PackageDefine:
 * title sprite, description and actor name, reward icons, featured item, price, currency marker
 * and SDKManager-driven styling. Buy goes through ShopController.CheckBuy; on success
 * ReloadAndSave stores the pack, adds any bonus gold and hides the panel. Closing resumes time,
 * runs BattleUIPackage.buyCall and, when onSDK is true, shrinks the Buy sprite back to the size
 * kept in pos. The fields def, goldCount, isFirst and pos carry state from Show to the buy and
 * close paths.
 */
using UnityEngine;
using System.Collections;
using gamedef;
using System.Collections.Generic;
using System;

public class PackageBigController : MonoBehaviour {
    UISprite titleName;
    UILabel desc;
    UILabel actorName;
    Transform grid;
    UISprite bigItem;
    UILabel bigCount;
    UILabel price;
    GameObject buy;
    GameObject gift;
    GameObject close;
    GameObject priceImage;

    ShopDefine def;

    /// <summary>
    /// Bonus gold rolled when the panel is shown as free; ReloadAndSave adds it, and both
    /// ReloadAndSave and CloseUI reset it to 0.
    /// </summary>
    float goldCount = 0;

    //调整buy的按钮大小
    bool isFirst = false;
    /// <summary>
    /// Original Buy sprite size, with width in x and height in y; InitOnSDK records it only when
    /// IsButtonBigRange is set.
    /// </summary>
    Vector2 pos;

    void Awake()
    {
        titleName = transform.FindChild("Name").GetComponent<UISprite>();
        bigItem = UITools.RecursiveSearch(transform, "BigIcon").GetComponent<UISprite>();
        bigCount = UITools.RecursiveSearch(transform, "BigCount").GetComponent<UILabel>();

        actorName = UITools.RecursiveSearch(transform, "ActorName").GetComponent<UILabel>();
        desc = UITools.RecursiveSearch(transform, "Desc").GetComponent<UILabel>();
        price = transform.FindChild("Price").GetComponent<UILabel>();

        grid = transform.FindChild("Grid");
        buy = UITools.RecursiveSearch(transform, "Buy").gameObject;

        close = transform.FindChild("Close").gameObject;
        priceImage = transform.FindChild("PriceImage").gameObject;

        gift = transform.FindChild("Gift").gameObject;
    }

    void Start()
    {
        // Moves the panel to z = -1500.
        transform.localPosition = Vector3.back * 1500;

        UIEventListener.Get(close).onClick = CloseUI;
        UIEventListener.Get(buy).onClick = OnClickBuy;
    }

    /// <summary>
    /// Resumes time before buyCall runs, then hides the panel. The onSDK check comes after buyCall,
    /// so a callback that sets onSDK true triggers the size restore.
    /// </summary>
    void CloseUI(GameObject go)
    {
        Time.timeScale = 1;
        goldCount = 0;
        isFirst = false;
        BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.Click_button);

        if (BattleUIPackage.Instance.buyCall != null)
        {
            BattleUIPackage.Instance.buyCall();
        }

        transform.gameObject.SetActive(false);

        if (BattleUIPackage.Instance.onSDK)
        {
            // The position is read before the resize and written back after it, so the button
            // stays in place.
            Vector3 posAll = buy.transform.localPosition;

            buy.GetComponent<UISprite>().height = (int)pos.y;
            buy.GetComponent<UISprite>().width = (int)pos.x;

            buy.transform.localPosition = posAll;
        }
    }

    void SetText(UILabel t, string content)
    {
        t.text = content;
    }
    /// <summary>
    /// ID 80001 is the first-recharge pack; isFirst makes OnClickBuy save the FirstRecharge mark.
    /// </summary>
    public void Show(ShopDefine shopDef, bool isFree = false)
    {
        if (shopDef.ID == 80001)
        {
            isFirst = true;
        }
        else
        {
            isFirst = false;
        }

        // The button and price styling is applied before any content is filled in.
        InitOnSDK();

        if (shopDef == null)
        {
            return;
        }
        def = shopDef;
        titleName.spriteName = shopDef.IconName;

        // ShopName holds "description/actor"; for example "Starter pack/Knight" sets desc to
        // "Starter pack" and actorName to "Knight". A name without a slash leaves subStr one entry
        // long, so subStr[1] throws.
        desc.gameObject.SetActive(shopDef.ShopName != string.Empty);

        string[] subStr = shopDef.ShopName.Split('/');

        SetText(desc, subStr[0]);

        SetText(actorName, subStr[1]);

        gift.SetActive(isFree);
        if (isFree)
        {
            // The int overload of Random.Range excludes its maximum, so the bonus is 1000 to 1999
            // gold.
            goldCount = UnityEngine.Random.Range(1000, 2000);

            UILabel goldLB = gift.transform.FindChild("GiftCount").GetComponent<UILabel>();
            goldLB.text = string.Format("{0}金币", goldCount);
        }

        //从设定表中找解锁部分
        PackageDefine pd = PackageConfigHelper.Instance.Get(shopDef.LinkID);
        if (pd == null)
        {
            return;
        }
        // RewardID and Count are parallel lists; "101/102" with "5/10" gives slot 0 item 101
        // labelled X5. Entries beyond the grid's children are skipped, and Count needs at least as
        // many entries as the slots that get filled.
        string[] _allItems = pd.RewardID.Split('/');
        string[] _counts = pd.Count.Split('/');

        for (int i = 0; i < _allItems.Length; i++)
        {
            if (i >= grid.childCount)
            {
                break;
            }

            UISprite icon = grid.GetChild(i).FindChild("Icon").GetComponent<UISprite>();
            UILabel countLabel = grid.GetChild(i).FindChild("Count").GetComponent<UILabel>();

            SetInfomation(icon, uint.Parse(_allItems[i]));
            SetText(countLabel, "X" + _counts[i]);
        }

        // "-1" means the pack has no featured item; this early return also skips the price, panel
        // view and currency marker.
        if (pd.GiveItemID == "-1")
        {
            return;
        }

        // GiveItemID is "id/count" or a bare "id"; the bare form hides the count label.
        string[] bigTypeAndCount = pd.GiveItemID.Split('/');
        SetInfomation(bigItem, uint.Parse(bigTypeAndCount[0]));

        if (bigTypeAndCount.Length > 1)
        {
            SetText(bigCount, "X" + bigTypeAndCount[1]);
        }
        else
        {
            bigCount.gameObject.SetActive(false);
        }


        price.text = ShopController.GetItemPrice(shopDef).ToString();
        SetPanelView((PackageType)(pd.HostType));
        // Only the child for the pack's currency is switched on here.
        switch ((ConsumeType)shopDef.ConsumeType)
        {
            case ConsumeType.Rmb:
                Transform traRMB = price.transform.FindChild("Rmb");
                traRMB.gameObject.SetActive(true);
                break;
            case ConsumeType.Diamond:
                Transform traDiamond = price.transform.FindChild("Diamod");
                traDiamond.gameObject.SetActive(true);
                break;
            case ConsumeType.Gold:
                Transform traGloid = price.transform.FindChild("Gold");
                traGloid.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// When IsButtonBigRange is set, the current size is saved to pos and the Buy sprite is
    /// enlarged to 1335 by 200.
    /// </summary>
    void InitOnSDK()
    {
        if (BaseSingleton<SDKManager>.Instance.IsButtonBigRange)
        {
            Vector3 posAll = buy.transform.localPosition;

            pos = new Vector2(buy.GetComponent<UISprite>().width, buy.GetComponent<UISprite>().height);

            buy.GetComponent<UISprite>().height = 200;
            buy.GetComponent<UISprite>().width = 1335;

            buy.transform.localPosition = posAll;
        }

        if (BaseSingleton<SDKManager>.Instance.IsShowPrice)
        {
            price.gameObject.SetActive(true);
            price.gameObject.SetActive(true);
        }
        else
        {
            priceImage.SetActive(true);
            price.gameObject.SetActive(true);
        }

        // ImageAlpha runs from 0 to 255 and is scaled to 0–1 for the colour; 128 gives about 0.50
        // on the price label and the close button.
        int alpha = BaseSingleton<SDKManager>.Instance.ImageAlpha;
        UILabel priceLabel = price.transform.GetComponent<UILabel>();
        priceLabel.color = new Color(priceLabel.color.r, priceLabel.color.g, priceLabel.color.b, alpha / 255f);

        // Normal keeps the price at full scale with its image shown; Small halves the price and
        // hides the image.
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

        UISprite closeSprite = close.transform.GetComponent<UISprite>();

        closeSprite.color = new Color(closeSprite.color.r, closeSprite.color.g, closeSprite.color.b, alpha / 255f);

        SDKManager.PayButtonTypeEnum payButtonType = BaseSingleton<SDKManager>.Instance.PayButtonType;
        UISprite buyIcon = UITools.RecursiveSearch(transform, "BuyIcon").GetComponent<UISprite>();
        // SetPanelView runs later in Show and overrides this sprite for Black and Gray packs.
        switch (payButtonType)
        {
            case SDKManager.PayButtonTypeEnum.Buy:
                buyIcon.spriteName = "lijigoumai";
                break;
            case SDKManager.PayButtonTypeEnum.Select:
                buyIcon.spriteName = "lijixuangou";
                break;
            case SDKManager.PayButtonTypeEnum.Reward:
                buyIcon.spriteName = "lijilingqu";
                break;
        }

        close.SetActive(true);

        // Because this runs last, priceImage visibility ends up decided by TextSize rather than by
        // the IsShowPrice branch above.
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

    /// <summary>
    /// Looks the id up as an item, then as an equipment level (by its string form), then as an
    /// actor's head icon; the first match wins, and no match leaves the sprite unchanged.
    /// </summary>
    void SetInfomation(UISprite icon, uint id)
    {
        ItemDefine item = ItemConfigHelper.Instance.Get(id);
        if (item != null)
        {
            icon.spriteName = item.IconName;
            return;
        }
        EquipLevelDefine equip = EquipLevelConfigHelper.Instance.Get(id.ToString());
        if (equip != null)
        {
            icon.spriteName = equip.IconName;
            return;
        }
        ActorDefine actor = ActorConfigHelper.Instance.Get(id);
        if (actor != null)
        {
            icon.spriteName = actor.HeadIcon;
            return;
        }

    }
    void OnClickBuy(GameObject go)
    {
        BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.Click_button);

        // A price of 0 is passed to CheckBuy as not a payment.
        bool isPay = ShopController.GetItemPrice(def) != 0;


        // The first-recharge mark is saved as soon as Buy is pressed, before CheckBuy reports any
        // result.
        if (isFirst)
        {
            SaveDataManager.Instance.Save<int>(1, SaveDataManager.Mark.FirstRecharge);
        }

        ShopController.CheckBuy(def, ShopController.GetItemPrice(def), (ConsumeType)def.ConsumeType,

            //回调 玩家正常购买 拿到道具
            () =>
            {
                // Packs 60003 and 60004 are also recorded under the BattlePackage mark, as the
                // id's string form.
                if (def.ID == 60003 || def.ID == 60004)
                {
                    SaveDataManager.Instance.Save(def.ID.ToString(), SaveDataManager.Mark.BattlePackage);
                }

                BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.buyComplete_001);

                // The collider is off only while ReloadAndSave runs and is re-enabled after the
                // panel hides, so a later Show finds it clickable.
                buy.GetComponent<BoxCollider>().enabled = false;
                ReloadAndSave(def);

                this.gameObject.SetActive(false);

                buy.GetComponent<BoxCollider>().enabled = true;
            },

            isPay,

            () =>
            {
            }
        );
    }

    /// <summary>
    /// Saves the pack, then adds the bonus gold to the stored total; for example 500 saved plus a
    /// 1500 bonus stores 2000, and a non-free pack adds 0. It restores the Buy size from pos
    /// without checking onSDK, and unlike CloseUI it neither resumes time nor runs buyCall.
    /// </summary>
    void ReloadAndSave(ShopDefine shop_Def)
    {
        GoodsItem.SavePackage(shop_Def);


        //金币
        int gold = BaseSingleton<SaveDataManager>.Instance.Get<int>(SaveDataManager.Mark.Gold);
        gold += (int)goldCount;
        BaseSingleton<SaveDataManager>.Instance.Save<int>(gold, SaveDataManager.Mark.Gold);

        goldCount = 0;

        this.gameObject.SetActive(false);

        Vector3 posAll = buy.transform.localPosition;

        buy.GetComponent<UISprite>().height = (int)pos.y;
        buy.GetComponent<UISprite>().width = (int)pos.x;

        buy.transform.localPosition = posAll;
    }

    /// <summary>
    /// Black and Gray packs both hide the price image, move the price to (370, -132.8) at scale
    /// 0.6, and dim the price and close button to alpha 0.2 through a CanvasGroup each must carry.
    /// Black also shows the reward sprite and hides both for three seconds; every other type leaves
    /// the panel as InitOnSDK set it.
    /// </summary>
    void SetPanelView(PackageType type)
    {
        UISprite icon = UITools.RecursiveSearch(transform, "BuyIcon").GetComponent<UISprite>();
        switch (type)
        {
            case PackageType.Black:
            case PackageType.Gray:
                if (type == PackageType.Black)
                {
                    icon.spriteName = "lijilingqu";

                    StartCoroutine(WaitShow(3));
                }
                else
                {
                    icon.spriteName = "lijixuangou";
                }
                priceImage.SetActive(false);


                price.transform.localPosition = new Vector3(370.0f, -132.8f, 0f);
                price.transform.localScale = Vector3.one * 0.6f;
                price.GetComponent<CanvasGroup>().alpha = 0.2f;
                close.GetComponent<CanvasGroup>().alpha = 0.2f;
                break;
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the delay does not elapse
    /// and the price and close button stay hidden.
    /// </summary>
    IEnumerator WaitShow(int time)
    {
        price.gameObject.SetActive(false);
        close.SetActive(false);
        yield return new WaitForSeconds(time);
        price.gameObject.SetActive(true);
        close.SetActive(true);
    }
}
