/*
 * On Awake, adds one child from itemPrefab per entry of GoodsShop.diamondPurchaseMap and gives
 * each entry to that child's PurchaseItemView.
 */
using UnityEngine;

/// <summary>
/// Item table.
/// </summary>
public class DiamondTable : MonoBehaviour
{
    public GameObject itemPrefab;

    void Awake() {
        foreach (var item in GoodsShop.diamondPurchaseMap) {
            var itemObj = NGUITools.AddChild(gameObject, itemPrefab);
            var view = itemObj.GetComponent<PurchaseItemView>();
            view.purchaseItem = item;
        }
    }
}
