/*
 * Revive offer panel. When enabled, it reads the shop entry reviveShopId and shows the price,
 * currency icon, buy-button art and the linked package's items in a grid. The revive button buys
 * through ShopController.CheckBuy; on success it saves the package items to the bag and dispatches
 * the revive event. The Back button restores timeScale, dispatches game over and hides the panel.
 * itemList and countList are filled by ShowRevivePackage and read later by the purchase callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using gamedef;
using UnityEngine;

public class BattleRevive : MonoBehaviour
{
    private UISprite price_Icon;
    private UILabel price;
    private Transform grid;
    private UISprite revive_Icon;
    private GameObject reviveButton;
    private GameObject close;
    /// <summary>
    /// Indexed by currency: 0 is Gold, 1 is Diamond and 2 is Rmb, so it needs at least three
    /// entries.
    /// </summary>
    public List<Sprite> priceIcon;
    /// <summary>
    /// Matched by sprite name against each item's IconName.
    /// </summary>
    public List<Sprite> itemIcon;
    public int reviveShopId = 11001;


    /// <summary>
    /// itemList and countList are parallel lists: entry i of each describes the same reward.
    /// </summary>
    private List<int> itemList = new List<int>();
    private List<int> countList = new List<int>();

    enum PackageHostType
    {
        Buy = 0,
        GetItem = 1,
        SelectBuy = 2,
    }


    /// <summary>
    /// Finds the child widgets by name, so the prefab has to keep these names.
    /// </summary>
    void Awake()
    {
        price_Icon = UITools.RecursiveSearch(transform, "ReviveIcon").GetComponent<UISprite>();
        price = UITools.RecursiveSearch(transform, "RevivePrice").GetComponent<UILabel>();
        grid = UITools.RecursiveSearch(transform, "Grid");
        revive_Icon = UITools.RecursiveSearch(transform, "Revive_Icon").GetComponent<UISprite>();
        reviveButton = UITools.RecursiveSearch(transform, "ReviveButton").gameObject;
        close = UITools.RecursiveSearch(transform, "Back").gameObject;
    }

    /// <summary>
    /// Returns before wiring the buttons when a WinLevelController exists but its object is
    /// inactive. Assigning onClick replaces any earlier handler, so enabling the panel again does
    /// not stack callbacks. When the Music setting is 1, sound is unpaused.
    /// </summary>
    void OnEnable()
    {
        if (BaseSingleton<WinLevelController>.Instance != null && !BaseSingleton<WinLevelController>.Instance.gameObject.activeSelf)
            return;
        UIEventListener.Get(reviveButton).onClick = SaveDate;
        UIEventListener.Get(close).onClick = CloseParent;

        //.0如果声音打开就开音效
        if (BaseSingleton<SaveDataManager>.Instance.Get<int>("Music") == 1 && AudioListener.pause == true)
            AudioListener.pause = false;
        ShowRevivePackage(reviveShopId);
    }


    /// <summary>
    /// Hides the battle bag panel and resets timeScale to 1. Endless levels then end as a Win and
    /// all other levels as a Lose.
    /// </summary>
    public void CloseParent(GameObject go)
    {
        //如果复活时道具界面已经打开（带入道具界面中），关闭道具界面
        BaseSingleton<PropItemForBattleBag>.Instance.gameObject.SetActive(false);
        if ((LevelType)LocalMode.Instance.Level == LevelType.Endless)
        {
            Time.timeScale = 1;
            GlobalEvent.DispatchGameOver(LevelType.Endless, GameResult.Win);
        }
        else
        {
            Time.timeScale = 1;
            GlobalEvent.DispatchGameOver(LevelType.LevelIn, GameResult.Lose);
        }
        transform.gameObject.SetActive(false);
    }

    //购买礼包
    public void SaveDate(GameObject go)
    {
        BaseSingleton<GameStartContoller>.Instance.infoGUI.maskAll.SetActive(true);
        ShopDefine shopDefine = ShopConfigHelper.Instance.Get((uint)reviveShopId);
        float packagePrice = ShopController.GetItemPrice(shopDefine);
       
        ShopController.CheckBuy(shopDefine, packagePrice, (ConsumeType)shopDefine.ConsumeType, () =>
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                BaseSingleton<SaveDataManager>.Instance.SaveBagData(new SaveDataManager.BagData(itemList[i], countList[i]));
            }
            GlobalEvent.DispatchReviveEvent();
            
        }, false);

        BaseSingleton<GameStartContoller>.Instance.infoGUI.maskAll.SetActive(false);
    }

    #region 礼包相关
    /// <summary>
    /// Currency types other than Gold, Diamond and Rmb leave the price icon unchanged. All grid
    /// children are hidden first, then the first itemList.Count are shown. The grid therefore needs
    /// at least that many children, each with a UILabel as its first child. If no itemIcon sprite
    /// matches, the slot keeps its previous sprite.
    /// </summary>
    void ShowRevivePackage(int shopId)
    {
        ShopDefine shopDefine = ShopConfigHelper.Instance.Get((uint)shopId);

        ConsumeType consumeType = (ConsumeType)shopDefine.ConsumeType;
        switch (consumeType)
        {
            case ConsumeType.Gold:
                price_Icon.spriteName = priceIcon[0].name;
                break;
            case ConsumeType.Diamond:
                price_Icon.spriteName = priceIcon[1].name;
                break;
            case ConsumeType.Rmb:
                price_Icon.spriteName = priceIcon[2].name;
                break;
            default:
                break;
        }

        float packagePrice = ShopController.GetItemPrice(shopDefine);

        price.text = packagePrice.ToString();

        PackageDefine packageDefine = PackageConfigHelper.Instance.Get(shopDefine.LinkID);

        SDKManager.PayButtonTypeEnum payButtonType = BaseSingleton<SDKManager>.Instance.PayButtonType;

        switch (payButtonType)
        {
            case SDKManager.PayButtonTypeEnum.Buy:
                revive_Icon.spriteName = "lijigoumai";
                break;
            case SDKManager.PayButtonTypeEnum.Select:
                revive_Icon.spriteName = "lijixuangou";
                break;
            case SDKManager.PayButtonTypeEnum.Reward:
                revive_Icon.spriteName = "lijilingqu";
                break;
            default:
                break;
        }

        ReadItemInfor(packageDefine.RewardID);
        ReadItemCountInfor(packageDefine.Count);

        for (int i = 0; i < grid.childCount; i++)
        {
            grid.GetChild(i).gameObject.SetActive(false);
        }
        
        for (int i = 0; i < itemList.Count; i++)
        {
            grid.GetChild(i).gameObject.SetActive(true);

            UISprite item = grid.GetChild(i).GetComponent<UISprite>();
            UILabel count = grid.GetChild(i).GetChild(0).GetComponent<UILabel>();
            count.text = "×" + countList[i];

            ItemDefine itemDefine = ItemConfigHelper.Instance.Get((uint)itemList[i]);

            foreach (var sprite in itemIcon)
            {
                if (sprite.name == itemDefine.IconName)
                {
                    item.spriteName = sprite.name;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Splits on '/', so "101/205" gives [101, 205]. int.Parse throws on an empty or non-numeric
    /// part.
    /// </summary>
    void ReadItemInfor(string itemIdList)
    {
        itemList.Clear();

        string[] list = itemIdList.Split('/');

        for (int i = 0; i < list.Length; i++)
        {
            itemList.Add(int.Parse(list[i]));
        }
    }

    /// <summary>
    /// Same format as the item IDs, so "2/1" gives counts [2, 1], matched to itemList by index.
    /// </summary>
    void ReadItemCountInfor(string itemCountList)
    {
        countList.Clear();

        string[] list = itemCountList.Split('/');

        for (int i = 0; i < list.Length; i++)
        {
            countList.Add(int.Parse(list[i]));
        }
    }

}
