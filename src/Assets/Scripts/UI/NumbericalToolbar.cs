/*
 * Lets the player choose a quantity from 1 up to a maximum set by Inital, with minus, add and max
 * buttons. Each button clamps the number to its range and disables the button that would leave it.
 * A maximum of zero or less shows "0/0" and disables both buttons.
 */
using UnityEngine;

public class NumbericalToolbar : MonoBehaviour {

	public UIButton MinusBtn;

	public UIButton AddBtn;

	public UILabel MaxBtnLabel;

	public UILabel ContentLabel;

	public  int Number { get; private set;}

	private int maxNumber;

	public void Inital(int maxnum)
	{
		maxNumber = maxnum;
        if (maxNumber > 0)
        {
            Number = 1;
            ContentLabel.text = string.Format("1/{0}", maxNumber);
            EnableBtn(MinusBtn, false);
            EnableBtn(AddBtn, true);

        }
        else
        {
            ContentLabel.text = "0/0";
            EnableBtn(MinusBtn, false);
            EnableBtn(AddBtn, false);
        }
	}

	void Start()
	{
		Number = 1;
	}

	void setContent()
	{
		ContentLabel.text = string.Format("{0}/{1}",Number,maxNumber);
	}

	/// <summary>
	/// Sets both the visual state and the collider, so a disabled button neither looks active nor
	/// receives clicks.
	/// </summary>
	void EnableBtn(UIButton btn,bool enable)
	{
        
		btn.SetState(enable == true ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);    
        btn.GetComponent<BoxCollider>().enabled = enable;
	}
	public void OnClickMinuse()
	{
		Number --;
		if(Number <= 1)
		{
			Number = 1;	
			EnableBtn(MinusBtn,false);	
		}
		if(Number < maxNumber)
		{
			EnableBtn(AddBtn,true);
		}
		setContent();
	}

	public void OnClickAdd()
	{
		Number ++;
		if(Number >= maxNumber)
		{
			Number = maxNumber;	
			EnableBtn(AddBtn,false);	
		}
		if(Number > 1)
		{
			EnableBtn(MinusBtn,true);
		}
		setContent();
	}

	/// <summary>
	/// Enables minus even when the maximum is 1.
	/// </summary>
	public void OnClickMax()
	{
		Number = maxNumber;	
		EnableBtn(AddBtn,false);	
		EnableBtn(MinusBtn,true);	
		setContent();
	}
}
