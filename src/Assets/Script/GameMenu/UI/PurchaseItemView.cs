/*
 * Shows a purchase item's count and cost; setting purchaseItem stores it and refreshes both labels
 * at once, so the value must not be null.
 */
using UnityEngine;

/// <summary>
/// 钻石商店条目：数量与价格
/// </summary>
public class PurchaseItemView : MonoBehaviour
{
    public UILabel num;
    public UILabel cost;

    private BasePurchaseItem item;

    public BasePurchaseItem purchaseItem
    {
        get { return item; }
        set
        {
            item = value;
            num.text = value.Num.ToString();
            cost.text = value.Cost.ToString();
        }
    }
}
