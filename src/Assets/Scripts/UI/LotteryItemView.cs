/*
 * Holds one lottery entry's index, price, currency type and required bag slots, and passes those
 * stored values to OnClick subscribers when its button handler runs.
 */
using UnityEngine;

public class LotteryItemView : MonoBehaviour
{
    public delegate void itemClickHandler(int index, int cost, LotteryMenu.BuyType costType, int needBagNum);

    public event itemClickHandler OnClick;

    public UIButton buyButton;
    public UILabel price;
    public UISprite icon;
    public GameObject gold;
    public GameObject diamond;
    public int index;
    public int cost;
	public LotteryMenu.BuyType costType;
    public int needBagNum;

    public void ItemOnclick()
    {
        OnClick(index, cost, costType, needBagNum);
    }
}
