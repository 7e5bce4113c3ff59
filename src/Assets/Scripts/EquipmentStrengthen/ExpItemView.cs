/*
 * One cell showing either an equipment node or a material node; reading EquipExp or MatExp
 * activates that node's root and hides the other, which sets the cell's mode. Clicks go to
 * callbacks supplied by the owner, and the mark or count changes only when a callback returns
 * true.
 */
using System;
using UnityEngine;
using Growth;

/// <summary>
/// 强化经验格子：一件当作经验的装备，或一种经验材料；点击选中，点减号取消
/// </summary>
public class ExpItemView : MonoBehaviour
{
	[Serializable]
	public class EquipExpNode
	{
		public GameObject root;
		public UISprite icon;
		public UILabel level;
		public GameObject selectFlag;
		public Func<int, int, bool> addCallBack;
		public Func<int, bool> deleteCallBack;
		public Func<bool> enableSelect;
		private Equipment equipment;

		public Equipment Equipment
		{
			get { return equipment; }
			set
			{
				equipment = value;
				icon.spriteName = value.iconSpriteName;
				level.text = value.CurrentLevel.ToString();
				selectFlag.SetActive(false);
			}
		}
	}

	[Serializable]
	public class MatExpNode
	{
		public GameObject root;
		public UISprite icon;
		public UILabel selectNumber;
		public Func<int, int, bool> addCallBack;
		public Func<int, int, bool> deleteCallBack;
		internal int selected;
		private Growth.MaterialItem materialItem;

		public Growth.MaterialItem MaterialItem
		{
			get { return materialItem; }
			set
			{
				materialItem = value;
				// A new material resets the picked count; the label reads picked/owned, e.g.
				// "0/5".
				selected = 0;
				icon.spriteName = value.iconSpriteName;
				selectNumber.text = selected + "/" + value.number;
			}
		}
	}

	public EquipExpNode equipExp;
	public MatExpNode matExp;

	public EquipExpNode EquipExp
	{
		get
		{
			equipExp.root.SetActive(true);
			matExp.root.SetActive(false);
			return equipExp;
		}
	}

	public MatExpNode MatExp
	{
		get
		{
			equipExp.root.SetActive(false);
			matExp.root.SetActive(true);
			return matExp;
		}
	}

	void OnClick()
	{
		if (equipExp.root.activeSelf)
		{
			Equipment equipment = equipExp.Equipment;
			// A marked equipment is unmarked only if deleteCallBack accepts its seq; an unmarked
			// one is marked only if enableSelect allows it and addCallBack accepts its seq and
			// type.
			if (equipExp.selectFlag.activeSelf)
			{
				if (equipExp.deleteCallBack(equipment.seq))
				{
					equipExp.selectFlag.SetActive(false);
				}
			}
			else if (equipExp.enableSelect() && equipExp.addCallBack(equipment.seq, (int)equipment.equipmentType))
			{
				equipExp.selectFlag.SetActive(true);
			}
		}
		else if (matExp.selected < matExp.MaterialItem.number && matExp.addCallBack(matExp.MaterialItem.ID, 1))
		{
			// Each click adds one unit, capped at the owned number, e.g. 4/5 goes to 5/5 and a
			// further click is refused.
			matExp.selected++;
			matExp.selectNumber.text = matExp.selected + "/" + matExp.MaterialItem.number;
		}
	}

	public void OnClickReduce()
	{
		// Removes one unit per call, never below zero, and only if deleteCallBack accepts it.
		if (matExp.selected > 0 && matExp.deleteCallBack(matExp.MaterialItem.ID, 1))
		{
			matExp.selected--;
			matExp.selectNumber.text = matExp.selected + "/" + matExp.MaterialItem.number;
		}
	}
}
