/*
 * Sets up a list of material slots for either a level-up or a resolve when given an equipment,
 * choosing by type. A null equipment throws ArgumentNullException. Both setup methods hide every
 * slot and do not read the equipment, so either path leaves the list empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MaterialsView : MonoBehaviour {
	public enum Type{
		levelup,
		resolve,
	}

	public Type type;
	public List<MaterialItemView> materialItems;

	/// <summary>
	/// 强化时强化需要的材料）或者 回收时回收的材料
	/// </summary>
	/// <value>The equipment.</value>
	public Growth.Equipment equipment{
		set{
			if( value == null)
			{
				throw new ArgumentNullException();
			}
			if(type == Type.levelup)
			{
				SetInfo_Levelup(value);
			}
			else if (type == Type.resolve)
			{
				SetInfo_resolve(value);
			}
		}
	}

	void SetInfo_Levelup(Growth.Equipment equipment)
	{
		for(int i=0 ; i<materialItems.Count ; i++)
		{
			materialItems[i].gameObject.SetActive(false);
		}
	}

	void SetInfo_resolve(Growth.Equipment equipment)
	{
		for(int i=0 ; i<materialItems.Count ; i++)
		{
			materialItems[i].gameObject.SetActive(false);
		}
	}
}
