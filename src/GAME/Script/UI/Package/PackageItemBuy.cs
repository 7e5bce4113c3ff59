/*
 * Fills a Unity UI panel for one shop package and wires its buy button. Show sets the title and
 * price, reads the package config linked by LinkID, and turns its '/'-separated reward and count
 * strings, plus an optional gift entry, into two parallel lists. It spreads these rewards over the
 * rows GridOne and GridTwo. SetIconAndCount fills one slot, taking its sprite from the itemIcon
 * list through GetIcon. OnClickBuy hands the purchase to ShopController.CheckBuy. Awake must run
 * first, because it caches the child references that Show uses.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using gamedef;
using SocialPlatform;

public class PackageItemBuy : BaseSingleton<PackageItemBuy>
{
    /// <summary>
    /// SectionName.
    /// </summary>
    Text _name;

    /// <summary>
    /// grid.
    /// </summary>
    Transform grid;

    /// <summary>
    /// Buy.
    /// </summary>
    GameObject buy;

    /// <summary>
    /// Award Icon Sprite.
    /// </summary>
    public List<Sprite> itemIcon;

    /// <summary>
    /// Price.
    /// </summary>
    Text price;

    /// <summary>
    /// 打开特典礼包界面回调
    /// </summary>
    public System.Action closeCall;

    /// <summary>
    /// Caches direct children by name, so a panel missing Name, Grid, Buy or PriceValue fails here
    /// with a null reference.
    /// </summary>
    void Awake()
    {
        base.Awake();
        _name = transform.FindChild("Name").GetComponent<Text>();
        grid = transform.FindChild("Grid");
        buy = transform.FindChild("Buy").gameObject;
        price = transform.FindChild("PriceValue").GetComponent<Text>();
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
        // Assigning onClick instead of adding to it replaces the previous handler, so the button
        // always buys the shopDef from the latest Show.
        UIEventListenerForUGUI.Get(buy).onClick = (GameObject p) =>
        {
            OnClickBuy(shopDef);
        };
        // IDs 80004 and 80005 get fixed titles; every other ID shows ShopName as stored.
        if (shopDef.ID == 80004)
        {
            _name.text = "武林宝箱";
        }
        else if (shopDef.ID == 80005)
        {
            _name.text = "武林至尊";
        }
        else 
        {
            _name.text = shopDef.ShopName;
        }
        
        price.text = ShopController.GetItemPrice(shopDef).ToString();
        var packageDef = PackageConfigHelper.Instance.Get(shopDef.LinkID);

        // RewardID and Count are parallel: the n-th '/' part of one pairs with the n-th part of
        // the other. Both must have as many parts, or countList[index] in SetIconAndCount runs out
        // of range.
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
        // A GiveItemID other than "-1" appends one more reward, written as "id" or "id/count".
        // "2001/5" adds ID 2001 with count 5, while a plain "2001" gets count 1.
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
            // Count / 6 > 0 holds from six rewards up, so exactly six also land here and split 3
            // and 3. With 7 rewards, rewards 3 to 6 go to row-two positions 0 to 3.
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

            // Hides row-two slots past the last reward. With 7 rewards and 6 children, the loop
            // runs 6 - 7 + 3 = 2 times and hides children 4 and 5.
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
            // Four or five rewards put two on row one and the rest on row two. With 5 rewards,
            // indexes 2 to 4 sit at row-two positions 0 to 2.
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
            // Turning each GridLayoutGroup off and on marks its layout for rebuild, so the rows
            // are arranged again after slots were shown or hidden. Only this branch does it.
            gridOne.GetComponent<GridLayoutGroup>().enabled = false;
            gridOne.GetComponent<GridLayoutGroup>().enabled = true;
            gridTwo.GetComponent<GridLayoutGroup>().enabled = false;
            gridTwo.GetComponent<GridLayoutGroup>().enabled = true;
        }
        #endregion
    }

    /// <summary>
    /// Sets the icon and count.
    /// </summary>
    /// <param name="rewardIDs">Reward I ds.</param>
    /// <param name="index">Index.</param>
    /// <param name="trans">Trans.</param>
    private void SetIconAndCount(List<string> rewardIDs, List<string> countList, int initIndex, int index, Transform trans)
    {
        // initIndex is the slot position inside the target row, while index points into the reward
        // and count lists. The two are equal on row one and differ by the first-row size on row
        // two.
        Transform tf = UITools.GetChildInstantiate(initIndex, trans);
        UITools.AddChild(tf.gameObject, trans, 1f);
        Text _count = tf.FindChild("Text").GetComponent<Text>();
        _count.text = "×" + countList[index];
        // Lookups try item, then equipment level, then actor, and the first hit names the slot
        // after its ID and sets the icon. When none matches, the slot gets only its count text.
        // Each ID must parse as uint, because this parse runs before the string-keyed equipment
        // lookup.
        var item = ItemConfigHelper.Instance.Get(uint.Parse(rewardIDs[index]));
        if (item != null)
        {
            tf.name = item.ID.ToString();
            tf.FindChild("Icon").GetComponent<Image>().sprite = GetIcon(item.IconName);
            return;
        }
        var equip = EquipLevelConfigHelper.Instance.Get(rewardIDs[index]);
        if (equip != null)
        {
            tf.name = equip.ID.ToString();
            tf.FindChild("Icon").GetComponent<Image>().sprite = GetIcon(equip.IconName);
            return;
        }
        var actor = ActorConfigHelper.Instance.Get(uint.Parse(rewardIDs[index]));
        if (actor != null)
        {
            tf.name = actor.ID.ToString();
            tf.FindChild("Icon").GetComponent<Image>().sprite = GetIcon(actor.HeadIcon);
            return;
        }
    }

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <returns>The icon.</returns>
    /// <param name="iconName">Icon name.</param>
    private Sprite GetIcon(string iconName)
    {
        // Searches itemIcon linearly by sprite name and returns the first match. An unknown name
        // logs an error and returns null, which leaves the Image with no sprite.
        foreach (var item in itemIcon)
        {
            if (item.name == iconName)
            {
                return item;
            }
        }
        Logger.Error("NotFind ShopItem Iconsprite!![" + iconName + "]");
        return null;
    }
    /// <summary>
    /// Raises the click buy event.
    /// </summary>
    /// <param name="def">Shop def.</param>
    void OnClickBuy(ShopDefine def)
    {
        var price = ShopController.GetItemPrice(def);
        var isOpen = (price == 0) ? false : true;
        // isOpen is false only for a zero price. TabIndex 0 adds just the completion sound, played
        // before CheckBuy runs; both branches otherwise make the same call and save the package on
        // success.
        if (def.TabIndex == 0)
        {
            BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.buyComplete_001);
            ShopController.CheckBuy(def, ShopController.GetItemPrice(def), (ConsumeType)def.ConsumeType, () =>
            {
                GoodsItem.SavePackage(def);
            }, isOpen, null);
        }
        else
        {
            ShopController.CheckBuy(def, ShopController.GetItemPrice(def), (ConsumeType)def.ConsumeType, () =>
            {
                GoodsItem.SavePackage(def);
            }, isOpen, null);
        }

    }
}
