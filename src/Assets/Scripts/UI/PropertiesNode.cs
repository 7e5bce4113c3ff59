/*
 * Chooses which detail nodes to show for a clicked item and where to place them and the close
 * button. Materials use the material node alone and a friend's items use the friend node alone.
 * The player's own equipment is compared, through GetCurrentItem, with what is currently equipped
 * of the same kind. Two equipment nodes appear side by side only when the shown item differs from
 * the equipped item of its kind.
 */
using Growth;
using UnityEngine;

public class PropertiesNode : MonoBehaviour {


    //右侧属性详情界面

    public EquipmentNode friendEquipmentNode;
    public EquipmentNode equipmentNode_current;
    public EquipmentNode equipmentNode;
    public MaterialNode materialNode;

    public Transform cur_pt;
    public Transform new_pt;

    public Transform cur_close_pt;
    public Transform new_close_pt;
    public GameObject close_btn;

    //根据类型显示不同的节点
    public void SetItemDetail(BaseEquipmentItem item,bool isFriend = false)
    {
        //目前当前使用的物品会显示在左侧，如果点击的物品是当前正在使用，只需显示左侧
        //否则左右同时显示

        //材料
        if (item is MaterialItem)
        {
            // Materials return early, so GetCurrentItem never sees them, and their close button is
            // hidden.
            close_btn.SetActive(false);

            materialNode.gameObject.SetActive(true);
            equipmentNode.gameObject.SetActive(false);
            equipmentNode_current.gameObject.SetActive(false);
            friendEquipmentNode.gameObject.SetActive(false);

            materialNode.SetItemDetail((object)item as MaterialItem);
            return;
        }

        // A friend's item is shown alone and centred and is never compared with the player's
        // equipment.
        if (isFriend)
        {
            close_btn.SetActive(true);

            materialNode.gameObject.SetActive(false);
            equipmentNode.gameObject.SetActive(false);
            equipmentNode_current.gameObject.SetActive(false);

            close_btn.transform.localPosition = cur_close_pt.localPosition;
            friendEquipmentNode.gameObject.SetActive(true);
            friendEquipmentNode.SetItemDetail(item,false);
            friendEquipmentNode.transform.localPosition = Vector3.zero;
        }

        //当前展示的物品类型没有在使用
        else if (GetCurrentItem(item) == null)
        {
            close_btn.SetActive(true);
         
            materialNode.gameObject.SetActive(false);
            // equipmentNode is activated here and turned off again further down, so only the
            // current node shows the item, centred.
            equipmentNode.gameObject.SetActive(true);
            equipmentNode_current.gameObject.SetActive(true);
            friendEquipmentNode.gameObject.SetActive(false);

            
            close_btn.transform.localPosition = cur_close_pt.localPosition;
            equipmentNode.gameObject.SetActive(false);
            equipmentNode_current.SetItemDetail(item,true);
            equipmentNode_current.transform.localPosition = Vector3.zero;
        }

        else
        {
            close_btn.SetActive(true);

            materialNode.gameObject.SetActive(false);
            equipmentNode.gameObject.SetActive(true);
            equipmentNode_current.gameObject.SetActive(true);
            friendEquipmentNode.gameObject.SetActive(false);

            //如果展示的物品与我的物品不同
            if (item.seq != GetCurrentItem(item).seq)
            {
                // Items are compared by seq, not by reference. A different seq puts the new item
                // at new_pt and the equipped one at cur_pt, with the close button at new_close_pt.
                close_btn.transform.localPosition = new_close_pt.localPosition;
                equipmentNode.gameObject.SetActive(true);
                equipmentNode.transform.localPosition = new_pt.localPosition;
                equipmentNode.SetItemDetail(item,true);
                equipmentNode_current.transform.localPosition = cur_pt.localPosition;
                equipmentNode_current.SetItemDetail(GetCurrentItem(item), true);
            }

            else
            {
                // The shown item is the equipped one, so only the current node is used, centred.
                close_btn.transform.localPosition = cur_close_pt.localPosition;
                equipmentNode.gameObject.SetActive(false);
                equipmentNode_current.SetItemDetail(GetCurrentItem(item), true);
                equipmentNode_current.transform.localPosition = Vector3.zero;
            }
        }

    }

    private BaseEquipmentItem GetCurrentItem(BaseEquipmentItem item)
    {
        BaseEquipmentItem it = null;
        // Maps the item type through GrowthType to the equipped hero, mount, weapon or pet. Any
        // other type yields null, which SetItemDetail treats as nothing equipped.
        switch ((GrowthType)item.itemType)
        {    
            case GrowthType.Hero: 
                it = PlayerCharacters.Instance.PlayerBag.equipmentBag.HeroBag.curHero;
                break;

            case GrowthType.Mount:
                it = PlayerCharacters.Instance.PlayerBag.equipmentBag.MountBag.curMount;
                break;

            case GrowthType.Weapon:
                it = PlayerCharacters.Instance.PlayerBag.equipmentBag.WeaponBag.curWeapon;
                break;

            case GrowthType.Pet:
                it = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.curPet;
                break;
        }

        return it;
    }
}
