/*
 * Fills a material panel from an assigned MaterialItem: icon, name, description and jump entries,
 * hiding the unused ones and repositioning the grid. The property can only be written.
 */
using System.Collections.Generic;
using UnityEngine;
using Growth;

public class NewMaterialView : MonoBehaviour
{
	public UISprite icon;
    public UILabel matName;
    public UILabel desc;
    public UIGrid jumpGrid;
    public List<JumpDetailView> jumps;

    public Growth.MaterialItem mat
    {
        set
        {
            icon.spriteName = value.iconSpriteName;
            matName.text = value.name;
            desc.text = value.describe;
            int i = 0;
            List<ItemJumpInfo> listInfo = ItemJumpHelper.Instance.Init(value.jumpInfo);
            // Jump entries are built from the material's jumpInfo by the helper, and entries
            // beyond its count are hidden.
            for(; i < jumps.Count && i < listInfo.Count; i++)
            {
                jumps[i].gameObject.SetActive(true);
                jumps[i].ItemJumpInfo = listInfo[i];
            }
            for(; i < jumps.Count; i++)
            {
                jumps[i].gameObject.SetActive(false);
            }
            jumpGrid.Reposition();
        }
    }
}
