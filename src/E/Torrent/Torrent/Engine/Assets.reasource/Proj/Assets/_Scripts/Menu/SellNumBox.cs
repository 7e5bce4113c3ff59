/*
 * Quantity picker. SetCaller resets the count to 1 and must run before Add, Reduce, Max or OK,
 * since all of them use the caller. OK pops the panel first, then passes the count to
 * SelectComplete.
 */
using UnityEngine;

/// <summary>
/// 选择出售数量的面板，选好后交给调用者
/// </summary>
public class SellNumBox : MonoBehaviour
{
	public UISprite icon;
	public UILabel itemName;
	public UILabel numLabel;
	public UILabel priceLabel;

	private ISellNumBoxCaller caller;
	private int num = 1;

	public void SetCaller(ISellNumBoxCaller caller)
	{
		this.caller = caller;
		num = 1;
		UpdateView();
	}

	public void SetInfo(string icon, string name)
	{
		this.icon.spriteName = icon;
		itemName.text = name;
	}

	public void OnClickAdd()
	{
		num = Mathf.Min(num + 1, caller.GetMaxCount());
		UpdateView();
	}

	public void OnClickReduce()
	{
		num = Mathf.Max(num - 1, 1);
		UpdateView();
	}

	public void OnClickMax()
	{
		// Falls back to 1 when GetMaxCount returns 0 or less.
		num = Mathf.Max(caller.GetMaxCount(), 1);
		UpdateView();
	}

	public void OnClickOk()
	{
		MenuController.GetInstance().PopPanel();
		caller.SelectComplete(num);
	}

	public void OnClickCancel()
	{
		MenuController.GetInstance().PopPanel();
	}

	private void UpdateView()
	{
		numLabel.text = num.ToString();
		// The total is the count times GetPrice; for example, 3 at a price of 20 shows 60.
		priceLabel.text = (num * caller.GetPrice()).ToString();
	}
}
