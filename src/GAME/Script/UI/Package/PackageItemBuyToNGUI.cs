/*
 * Fills an NGUI package panel and wires its buy button; it mirrors the Unity UI version. Show sets
 * the title and price, builds parallel reward and count lists from the linked package config plus
 * an optional gift entry, and places them on the rows GridOne and GridTwo. SetIconAndCount assigns
 * atlas sprite names directly. OnClickBuy goes through ShopController.CheckBuy. On success it
 * saves the package and installs a BattleUIPackage.buyCall, which PackageSmallController runs when
 * its popup closes or grants a zero-price package.
 */
using UnityEngine;
using System.Collections.Generic;
using gamedef;
/// <summary>
/// 特惠礼包购买界面
/// </summary>
public class PackageItemBuyToNGUI : BaseSingleton<PackageItemBuyToNGUI>
{
    /// <summary>
    /// SectionName.
    /// </summary>
    UILabel _name;

    /// <summary>
    /// grid.
    /// </summary>
    Transform grid;

    /// <summary>
    /// Buy.
    /// </summary>
    GameObject buy;

    /// <summary>
    /// Price.
    /// </summary>
    UILabel price;

    /// <summary>
    /// 打开特典礼包界面回调
    /// </summary>
    public System.Action closeCall;

    /// <summary>
    /// Children Name, Grid, Buy and Label_Price must exist directly under this object, with UILabel
    /// on the two labels, or the lookups throw.
    /// </summary>
    void Awake()
    {
        base.Awake();
        _name = transform.FindChild("Name").GetComponent<UILabel>();
        grid = transform.FindChild("Grid");
        buy = transform.FindChild("Buy").gameObject;
        price = transform.FindChild("Label_Price").GetComponent<UILabel>();
    }

    void Start()
    {

    }

    /// <summary>
    /// Show the specified shopDef.
    /// </summary>
    /// <param name="shopDef">Shop def.</param>
    public void Show(ShopDefine shopDef)
    {
        // Assignment replaces any earlier handler, so each Show rebinds the button to this shopDef
        // alone.
        UIEventListener.Get(buy).onClick = (GameObject p) =>
        {
            OnClickBuy(shopDef);
        };

        // When ShopName contains a '/', only IDs 80004 and 80005 set a title. Any other ID then
        // leaves the label with the text written by the previous Show. Without a '/', ShopName is
        // shown unchanged.
        string[] temp = shopDef.ShopName.Split('/');
        if (temp.Length > 1)
        {
            switch (shopDef.ID)
            {
                case 80004:
                    _name.text = "武林宝箱";
                    break;
                case 80005:
                    _name.text = "武林至尊";
                    break;
            }
        }
        else
        {
            _name.text = shopDef.ShopName;
        }

        price.text = ShopController.GetItemPrice(shopDef).ToString();
        var packageDef = PackageConfigHelper.Instance.Get(shopDef.LinkID);

        // The n-th '/' part of RewardID pairs with the n-th part of Count, so both need the same
        // number of parts.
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
        // "-1" means no gift. Otherwise the gift is appended last as "id" or "id/count", and the
        // count defaults to "1".
        if (packageDef.GiveItemID != "-1")
        {
            string[] str = packageDef.GiveItemID.Split('/');
            rewardID.Add(str[0]);
            if (str.Length > 1)
            {
                countList.Add(str[1]);
            }
            else
            {
                countList.Add("1");
            }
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
            // Reached from six rewards up, six included, which gives a 3 and 3 split. With 8
            // rewards, rewards 3 to 7 fill row-two positions 0 to 4.
            for (int i = 0; i < firstLine; i++)
            {
                SetIconAndCount(rewardID, countList, i, i, gridOne);
            }

            //实例第二行
            for (int i = firstLine; i < rewardID.Count; i++)
            {
                SetIconAndCount(rewardID, countList, i - firstLine, i, gridTwo);
            }

            for (int i = 0; i < gridOne.childCount - firstLine; i++)
            {
                gridOne.GetChild(firstLine + i).gameObject.SetActive(false);
            }

            // Hides row-two children past the rewards. With 8 rewards and 6 children, the loop
            // runs 6 - 8 + 3 = 1 time and hides child 5.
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
            // Four or five rewards: two on row one and two or three on row two.
            for (int i = 0; i < firstLine; i++)
            {
                SetIconAndCount(rewardID, countList, i, i, gridOne);
            }
            //实例第二行
            for (int i = firstLine; i < rewardID.Count; i++)
            {
                SetIconAndCount(rewardID, countList, i - firstLine, i, gridTwo);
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

        // Runs for every branch and arranges each row's children again once they have been shown
        // or hidden above.
        gridOne.GetComponent<UIGrid>().Reposition();
        gridTwo.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Sets the icon and count.
    /// </summary>
    /// <param name="rewardIDs">Reward I ds.</param>
    /// <param name="index">Index.</param>
    /// <param name="trans">Trans.</param>
    private void SetIconAndCount(List<string> rewardIDs, List<string> countList, int initIndex, int index, Transform trans)
    {
        // initIndex is the slot within the row, and index is the position in the reward and count
        // lists.
        Transform tf = UITools.GetChildInstantiate(initIndex, trans);

        UITools.AddChild(tf.gameObject, trans, 1f);

        UILabel _count = tf.FindChild("Text").GetComponent<UILabel>();
        _count.text = "×" + countList[index];
        // Tries item, then equipment level, then actor, and the first match names the slot and
        // sets the sprite name. With no match, only the count text is set. IDs must parse as uint
        // before the equipment lookup is reached.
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

    /// <summary>
    /// Raises the click buy event.
    /// </summary>
    /// <param name="def">Shop def.</param>
    void OnClickBuy(ShopDefine def)
    {
        var price = ShopController.GetItemPrice(def);
        var isOpen = (price == 0) ? false : true;
        // The click sound always plays. The completion sound plays only inside the success
        // callback, and only when the price is nonzero.
        BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.Click_button);
        ShopController.CheckBuy(def, ShopController.GetItemPrice(def), (ConsumeType)def.ConsumeType, () =>
        {
            if (isOpen)
            {
                BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.buyComplete_001);
            }

            GoodsItem.SavePackage(def);
            // Replaces any earlier buyCall. When invoked, the new callback sets onSDK and sets
            // Time.timeScale to 1 so game time runs at normal speed.
            BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
            BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
            {
                BaseSingleton<BattleUIPackage>.Instance.onSDK = true;
                Time.timeScale = 1;
            };
        }, isOpen, null);
    }
}
