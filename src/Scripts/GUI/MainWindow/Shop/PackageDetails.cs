/*
 * Shows the contents of a shop package: a title, up to two rows of reward icons with counts, and
 * an optional bonus item. Show takes a shop entry and looks up its linked package. It splits the
 * package's '/'-separated reward IDs and counts into parallel lists, appends any bonus item, then
 * spreads the entries over the GridOne and GridTwo rows. SetIconAndCount fills one slot, trying
 * the item, equipment-level and actor tables in that order to find an icon. Awake must run before
 * Show, because Show uses the child references Awake caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackageDetails : MonoBehaviour
{
    private Text _name;
    private Transform grid;
    private GameObject close;
    private GameObject buy;
    private Transform giveItem;
    void Awake()
    {
        // Cached once; Show relies on these children existing under this object with exactly these
        // names.
        _name = transform.FindChild("Name").GetComponent<Text>();
        grid = transform.FindChild("Grid");
        giveItem = transform.FindChild("GiveItem");
    }
    void Start()
    {
    }

    /// <summary>
    /// Each call overwrites every slot it uses and hides leftover slots in the rows, so the panel
    /// can be reused for different packages.
    /// </summary>
    public void Show(gamedef.ShopDefine shopDef)
    {
        _name.text = shopDef.ShopName;
        // A name containing '/' is replaced by a fixed title for the four listed IDs; any other ID
        // keeps the raw name, slash included.
        if (_name.text.Split('/').Length > 1)
        {
            if (shopDef.ID == 80002)
            {
                _name.text = "燕十三";
            }
            else if (shopDef.ID == 80003)
            {
                _name.text = "天山雪莲";
            }
            else if (shopDef.ID == 80004)
            {
                _name.text = "武林宝箱";
            }
            else if (shopDef.ID == 80005)
            {
                _name.text = "武林至尊";
            }
        }
        // The name's first child gets the same text, so both labels always show the same title.
        _name.transform.GetChild(0).GetComponent<Text>().text = _name.text;

        gamedef.PackageDefine def = PackageConfigHelper.Instance.Get(shopDef.LinkID);

        string[] gift = def.RewardID.Split('/');
        string[] giftNumber = def.Count.Split('/');

        // The column count depends on the reward count before the bonus item is added. Traced: 2
        // rewards give 0 % 2 = 0 and 2 ≤ 4, so 2 columns; 3 or 4 rewards give 1 % 2 = 1, so 3
        // columns; 6 rewards give 2 % 2 = 0 but 6 > 4, so 3 columns.
        if (gift.Length / 3 % 2 > 0 || gift.Length > 4)
        {
            grid.GetComponent<GridLayoutGroup>().constraintCount = 3;
        }
        else
        {
            grid.GetComponent<GridLayoutGroup>().constraintCount = 2;
        }

        // Copied into lists so the bonus item can be appended; entry i in giftArray pairs with
        // entry i in giftNumberArray, so both lists must keep the same order.
        List<string> giftArray = new List<string>();
        foreach (var gifts in gift)
        {
            giftArray.Add(gifts);
        }

        List<string> giftNumberArray = new List<string>();
        for (int i = 0; i < giftNumber.Length; i++)
        {
            giftNumberArray.Add(giftNumber[i]);
        }
        // "-1" marks a package with no bonus item. Otherwise the value is "id/count", or a bare id
        // that counts as 1.
        if (def.GiveItemID == "-1")
        {
            giveItem.gameObject.SetActive(false);
        }
        else
        {
            string[] giveItemID = def.GiveItemID.Split('/');
            if (giveItemID.Length > 1)
            {
                giftArray.Add(giveItemID[0]);
                giftNumberArray.Add(giveItemID[1]);
            }
            else
            {
                giftArray.Add(giveItemID[0]);
                giftNumberArray.Add("1");
            }
        }
        Transform itemGiftOne = grid.FindChild("GridOne");
        Transform itemGiftTwo = grid.FindChild("GridTwo");

        // Up to three entries fit in the first row; more entries turn the second row on.
        if (giftArray.Count > 3)
        {
            itemGiftOne.gameObject.SetActive(true);
            itemGiftTwo.gameObject.SetActive(true);
        }
        else
        {
            itemGiftOne.gameObject.SetActive(true);
            itemGiftTwo.gameObject.SetActive(false);
        }

        if (giftArray.Count <= 3)
        {
            for (int i = 0; i < giftArray.Count; i++)
            {
                SetIconAndCount(giftArray, giftNumberArray, i, i, itemGiftOne);
            }

            if (giftArray.Count < itemGiftOne.childCount)
            {
                // Hides the slots past the last entry, e.g. 2 entries in a 4-slot row hide slots 2
                // and 3.
                for (int i = 0; i < itemGiftOne.childCount - giftArray.Count; i++)
                {
                    itemGiftOne.GetChild(giftArray.Count + i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Integer division makes this true for 6 or more entries, which split as 3 plus the
            // rest, e.g. 7 becomes 3 + 4. Four or 5 entries split as 2 plus the rest, e.g. 5
            // becomes 2 + 3.
            if (giftArray.Count / 6 > 0)
            {
                int initNumber = 3;

                for (int i = 0; i < initNumber; i++)
                {
                    SetIconAndCount(giftArray, giftNumberArray, i, i, itemGiftOne);
                }

                for (int i = initNumber; i < giftArray.Count; i++)
                {
                    // initIndex restarts at 0 for the second row, while index keeps pointing into
                    // the full lists.
                    SetIconAndCount(giftArray, giftNumberArray, i - initNumber, i, itemGiftTwo);
                }

                for (int i = 0; i < itemGiftOne.childCount - initNumber; i++)
                {
                    itemGiftOne.GetChild(initNumber + i).gameObject.SetActive(false);
                }

                if (giftArray.Count - initNumber < itemGiftTwo.childCount)
                {
                    for (int i = 0; i < itemGiftTwo.childCount - giftArray.Count + initNumber; i++)
                    {
                        itemGiftTwo.GetChild(giftArray.Count - initNumber + i).gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                int initNumber = 2;
                for (int i = 0; i < initNumber; i++)
                {
                    SetIconAndCount(giftArray, giftNumberArray, i, i, itemGiftOne);
                }

                for (int i = initNumber; i < giftArray.Count; i++)
                {
                    SetIconAndCount(giftArray, giftNumberArray, i - initNumber, i, itemGiftTwo);
                }

                if (itemGiftOne.childCount > initNumber)
                {
                    for (int i = 0; i < itemGiftOne.childCount - initNumber; i++)
                    {
                        itemGiftOne.GetChild(initNumber + i).gameObject.SetActive(false);
                    }
                }
                
                if (itemGiftTwo.childCount > giftArray.Count - initNumber)
                {
                    for (int i = 0; i < itemGiftTwo.childCount - giftArray.Count + initNumber; i++)
                    {
                        itemGiftTwo.GetChild(giftArray.Count - initNumber + i).gameObject.SetActive(false);
                    } 
                }
            }
        }
    }

    /// <summary>
    /// initIndex picks the slot within the row trans; index picks the entry in rewardIDs and
    /// countList. The slot's name becomes the matched ID.
    /// </summary>
    private static void SetIconAndCount(List<string> rewardIDs, List<string> countList, int initIndex, int index, Transform trans)
    {
        Transform iconTransform = UITools.GetChildInstantiate(initIndex, trans);

        UITools.AddChild(iconTransform.gameObject, trans, 1f);

        Text label = iconTransform.FindChild("Text").GetComponent<Text>();
        // Both the label and its first child show the same "×count" text.
        label.text = "×" + countList[index];
        label.transform.GetChild(0).GetComponent<Text>().text = "×" + countList[index];
        // uint.Parse throws on a non-numeric ID. An item match wins and returns; the
        // equipment-level table is searched by the raw string.
        gamedef.ItemDefine itemDef = ItemConfigHelper.Instance.Get(uint.Parse(rewardIDs[index]));
        if (itemDef != null)
        {
            iconTransform.name = itemDef.ID.ToString();
            iconTransform.FindChild("Icon").GetComponent<Image>().sprite = ShopController.Instance.GetIcon(itemDef.IconName);
            return;
        }
            
        else
        {
            gamedef.EquipLevelDefine equipDef = EquipLevelConfigHelper.Instance.Get(rewardIDs[index]);
            if (equipDef != null)
            {
                iconTransform.name = equipDef.ID.ToString();
                iconTransform.FindChild("Icon").GetComponent<Image>().sprite = ShopController.Instance.GetIcon(equipDef.IconName);
                return;
            }
              
        }

        // Reached only when neither the item nor the equipment table matched. If the actor table
        // has no match either, this method leaves the slot's icon and name unchanged.
        gamedef.ActorDefine heroDef = ActorConfigHelper.Instance.Get(uint.Parse(rewardIDs[index]));
        if (heroDef != null)
        {
            iconTransform.name = heroDef.ID.ToString();
            iconTransform.FindChild("Icon").GetComponent<Image>().sprite = ShopController.Instance.GetIcon(heroDef.HeadIcon);
        }
    }
}
