/*
 * Drives the bag footer, switching between a capacity display and a sell summary that totals the
 * pieces and gold of everything marked for sale. ShowNormal and ShowSell toggle the two nodes as
 * exclusive alternatives.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背包底栏：容量显示，出售模式下显示选中件数与可得金币
/// </summary>
public class BagMenuSellView : MonoBehaviour
{
    public GameObject normalNode;
    public GameObject sellNode;
    public UILabel storageRoom;
    public UILabel sellCount;
    public UILabel sellGold;

    public void ShowNormal()
    {
        normalNode.SetActive(true);
        sellNode.SetActive(false);
    }

    public void ShowSell()
    {
        normalNode.SetActive(false);
        sellNode.SetActive(true);
    }

    public void UpdateStorageRoom(int count, int capacity)
    {
        // Rendered as count/capacity, so 12 items in 50 slots reads "12/50".
        storageRoom.text = count + "/" + capacity;
    }

    /// <summary>
    /// Updates only the count label and leaves the gold label as it was.
    /// </summary>
    public void UpdateSellInfo(int count)
    {
        sellCount.text = count.ToString();
    }

    public void UpdateSellInfo(Dictionary<BagMenuController.BagItemGroup, List<BaseEquipmentItem>> sellRecordMap)
    {
        int count = 0;
        int gold = 0;
        foreach (List<BaseEquipmentItem> items in sellRecordMap.Values)
        {
            foreach (BaseEquipmentItem item in items)
            {
                // Materials count by their stack size and other items as one piece; a stack of 5
                // selling at 10 adds 5 pieces and 50 gold.
                int number = item is MaterialItem ? (int)(item as MaterialItem).number : 1;
                count += number;
                gold += item.sellPrice * number;
            }
        }
        sellCount.text = count.ToString();
        sellGold.text = gold.ToString();
    }
}
