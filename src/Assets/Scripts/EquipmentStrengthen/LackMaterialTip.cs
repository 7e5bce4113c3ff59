/*
 * Popup listing missing materials and their total diamond price. Setting materials asks the
 * material container for the price, passing it marketItems, which Buy later purchases. It then
 * fills the views in order and hides the spare ones. It opens and closes through menuHasTween when
 * one is assigned, otherwise by toggling its own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using Growth;

/// <summary>
/// 材料缺少的提示框.
/// </summary>
public class LackMaterialTip : MonoBehaviour {
	public List<MaterialItemView> matViews;
	public UIGrid grid;
	public MenuHasTween menuHasTween;
	public UILabel priceDiamond;
	private int price_diamond;
	private List<PlayerBagManager.MarketItem> marketItems = new List<PlayerBagManager.MarketItem>();
	public List<TinyMaterialData> materials
	{
		set
		{
			// Cleared before each use, so entries from a previous popup cannot carry into the next
			// purchase.
			marketItems.Clear();
			price_diamond = PlayerBagManager.GetInstance().materialContainer.GetPriceByDiamond(value,marketItems);
			priceDiamond.text = price_diamond.ToString();
			int i=0;
			for(;i<value.Count && i< matViews.Count ; i++)
			{
				matViews[i].gameObject.SetActive(true);
				matViews[i].materialItem = value[i].materialItem;
			}
			for(;i<matViews.Count;i++)
			{
				matViews[i].gameObject.SetActive(false);
			}
			grid.Reposition();
			if(menuHasTween != null)
			{
				menuHasTween.Show();
			}
			else
			{
				gameObject.SetActive(true);
			}
		}
	}
	
	public void Close()
	{
		if(menuHasTween != null)
		{
			menuHasTween.Hide();
		}
		else
			gameObject.SetActive(false);
	}
	public void Buy()
	{
		// The popup closes first; then the purchase goes ahead, or a not-enough-diamond tip
		// appears.
		Close();
		if( price_diamond > (long)PlayerCharacters.Instance.PlayerBag.RoleDiamond)
		{
			TipsWindow.TipWindowArgs e = new TipsWindow.TipWindowArgs();
			e.title = Localization.Get("NotEnoughDiamond");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", e, 34, null, null);
			return;
		}
		PlayerBagManager.GetInstance().BuyMarketItems(marketItems);
	}
}
