/*
 * Shows the materials involved in a strengthen in a fixed set of slots. Setting materials fills
 * the slots in order and hides the spare ones; items beyond mats.Count are not shown. It then
 * re-lays the grid and plays the show tween. An optional TweenAlpha fades the panel in on enable
 * and is rewound on disable.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备强化时材料展示.
/// </summary>
public class EquipmentResolveMateialsShow : MonoBehaviour {

	public UIGrid grid;
	public MenuHasTween menuHasTween;
	public List<MaterialItemView> mats;

	public List<Growth.MaterialItem> materials
	{
		set
		{
			int i=0;
			for(;i<value.Count && i< mats.Count ; i++)
			{
				mats[i].gameObject.SetActive(true);
				mats[i].materialItem = value[i];
			}
			
			// i carries over from the first loop, so only the slots left without a material are
			// hidden.
			for(;i<mats.Count;i++)
			{
				mats[i].gameObject.SetActive(false);
			}

			grid.Reposition();
			menuHasTween.Show();
		}
	}

	void OnEnable()
	{
		TweenAlpha a = GetComponent<TweenAlpha>();
		if( a != null)
		{
			a.PlayForward();
		}
	}

	void OnDisable()
	{
		TweenAlpha a = GetComponent<TweenAlpha>();
		if(a != null)
		{
			a.ResetToBeginning();
		}
	}

	public void Close()
	{
		menuHasTween.Hide();
	}
}
