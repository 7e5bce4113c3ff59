/*
 * Fills the list of weapon slot cells for the current character and handles picking one. Each
 * cell's GameObject name is parsed as its slot number. UpdateWeaponShow fills the visible cells
 * from save data or a computed default level ID, selects the worn item's slot, rebinds the click
 * handlers and asks WeaponProperty which badge to show. Selecting a cell stores its slot in
 * equip_SelectID. It then sends the resolved equipment-level ID to WeaponProperty.ShowMainPro and
 * the save key (role id times ten plus slot) to IsBuy. Icons come from the per-role sprite lists
 * held on WeaponProperty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UIRole
{
    /// <summary>
    /// 选择武器并显示各个武器的属性
    /// </summary>
    public class WeaponSelect : MonoBehaviour
    {
        /// <summary>
        /// Inspector reference to the detail panel, which also owns the sprite lists used by
        /// SetEquipIcon.
        /// </summary>
        public WeaponProperty weaponProperty;
        //一开始默认的选取的EquipID
        private int equip_SelectID;

        private void Awake()
        {
        }

        private void Start()
        {
            UpdateWeaponShow();
        }
        public void UpdateWeaponShow()
        {
            int roleId = RoleLvlManager.Instance.GetRoleId();//当前人物Id
                                                             //如果为剑舞楹
            int count = transform.childCount;
            

            // Children 3 and 4 and a content height of 500 are restored first, because an earlier
            // call for role 1001 may have hidden them and shrunk the content to 300.
            transform.GetChild(3).gameObject.SetActive(true);
            transform.GetChild(4).gameObject.SetActive(true);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 500);
            // Role 1001 gets three slots: only the first three cells are filled and the last two
            // are hidden.
            if (roleId==1001)
            {
                count = 3;
                transform.GetChild(3).gameObject.SetActive(false);
                transform.GetChild(4).gameObject.SetActive(false);
                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 300);
            }
            for (int i = 0; i < count; i++)
            {
                // Only active cells are filled, and their old click listeners are cleared so the
                // AddListener calls below do not pile up across refreshes.
                if (transform.GetChild(i).gameObject.activeSelf)
                {
                    ShowWeaponPro(transform.GetChild(i));
                    transform.GetChild(i).GetComponent<Button>().onClick.RemoveAllListeners();
                }
            }

            // GetCurrentEquipIndex is 1-based, so the worn item's cell is child index minus one,
            // e.g. index 2 selects child 1.
            int index = GetCurrentEquipIndex();
            ChangeSelectWeapon(transform.GetChild(index - 1));
            // Each lambda captures its own fixed child, so a click always selects the cell that
            // was clicked.
            transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => { ChangeSelectWeapon(transform.GetChild(0)); });
            transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => { ChangeSelectWeapon(transform.GetChild(1)); });
            transform.GetChild(2).GetComponent<Button>().onClick.AddListener(() => { ChangeSelectWeapon(transform.GetChild(2)); });
            transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() => { ChangeSelectWeapon(transform.GetChild(3)); });
            transform.GetChild(4).GetComponent<Button>().onClick.AddListener(() => { ChangeSelectWeapon(transform.GetChild(4)); });


            // Repeats the badge check for the worn slot with key role id times ten plus index,
            // e.g. 10012 for role 1001 and slot 2.
            weaponProperty.IsBuy(roleId * 10 + index);
        }
        /// <summary>
        /// 右下角人物装备cell中属性显示
        /// </summary>
        private void ShowWeaponPro(Transform trans)
        {
            // The cell's own labels and icon are looked up by name on every call; nothing is
            // cached per cell.
            GameObject lvl = UITools.RecursiveSearch(trans, "Text_Level").gameObject;
            GameObject atk = UITools.RecursiveSearch(trans, "Text_AttackForce").gameObject;
            GameObject def = UITools.RecursiveSearch(trans, "Text_Defense").gameObject;
            GameObject icon = UITools.RecursiveSearch(trans, "Image_WeaponIcon").gameObject;
            GameObject name = UITools.RecursiveSearch(trans, "Text_WeaponName").gameObject;
            // The cell name is parsed as the slot number and turned into an equipment-level ID,
            // either the saved one or the default computed by GetEquipID.
            int wpId = GetEquipID(Int32.Parse(trans.gameObject.name));//trans.gameObject.name为武器的等级ID
            gamedef.EquipLevelDefine _equip = EquipLevelConfigHelper.Instance.Get(wpId.ToString());
            // 如果是初始装备，保存初始装备
            if (int.Parse(_equip.WepId) % 10000 == 1 && SaveDataManager.Instance.GetEquipData(
                    (RoleLvlManager.Instance.GetRoleId() * 10 + Int32.Parse(trans.gameObject.name)).ToString()) == null)
            {
                // A cell whose config WepId modulo 10000 is 1 and that has no save entry under
                // role id times ten plus slot is recorded with flag 1, so the starting weapon
                // exists in save data as worn.
                SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(int.Parse(_equip.ID), 1));
            }
            lvl.GetComponent<Text>().text = _equip.Level.ToString();
            atk.GetComponent<Text>().text = _equip.Atk.ToString();
            def.GetComponent<Text>().text = _equip.Def.ToString();
            name.GetComponent<Text>().text = _equip.Name;
            SetEquipIcon(icon, Int32.Parse((trans.gameObject.name)));
        }
        /// <summary>
        /// Returns the saved equipment-level ID for the slot, or a computed one when nothing is
        /// saved: total adds i times ten for each i below the slot, and the role selects a multiple
        /// of 150. Example: role 1002 (roleNum 2), slot 3 gives total 0 + 10 + 20 = 30, so the
        /// result is 300 + 3001001 + 30 = 3001331. Roles other than 1001 to 1005 use roleNum 0.
        /// </summary>
        public int GetEquipID(int weaponId)
        {
            int resID = 3001001;
            int roleId = RoleLvlManager.Instance.GetRoleId();//当前人物Id
            SaveDataManager.EquipData _equip = SaveDataManager.Instance.GetEquipData(
                    (roleId * 10 + weaponId).ToString());//获取存档
            int total = 0;
            if (_equip == null)//没有保存数据就来读默认的第一等级的武器,每种武器之间相差150
            {
                for (int i = 0; i < weaponId; i++)
                {
                    total = total + i * 10;
                }
                int roleNum = 0;
                switch (roleId)
                {
                    case 1001:
                        roleNum = 4;
                        break;
                    case 1002:
                        roleNum = 2;
                        break;
                    case 1003:
                        roleNum = 3;
                        break;
                    case 1004:
                        roleNum = 1;
                        break;
                    case 1005:
                        roleNum = 0;
                        break;
                }
                return roleNum * 150 + resID + total;
            }
            return _equip.ID;
        }
        /// <summary>
        /// 默认获取当前武器的Index
        /// </summary>
        /// <returns></returns>
        private int GetCurrentEquipIndex()
        {
            int roleId = RoleLvlManager.Instance.GetRoleId();//当前人物Id
            int equipId = SaveDataManager.Instance.GetUsedEquipData(roleId).ID;//当前人物已穿戴装备Id
            gamedef.EquipLevelDefine _equip = EquipLevelConfigHelper.Instance.Get(equipId.ToString());
            // The last digit of the worn item's WepId is the slot, e.g. "20013" gives 3; if the
            // worn ID has no config entry, slot 1 is used.
            if (_equip != null)
            {
                int index = (Int32.Parse(_equip.WepId)) % 10;
                return index;
            }
            return 1;

        }

        /// <summary>
        /// 获取选择的武器id
        /// </summary>
        /// <returns></returns>
        public int GetSelectEquipID()
        {
            // Zero means no cell has been picked in this component yet, so the worn slot reported
            // by WeaponController is used instead.
            if (this.equip_SelectID != 0)
            {
                return this.equip_SelectID;
            }
            return WeaponController.Instance.GetCurrentEquipIndex();
        }

        /// <summary>
        /// 右下角的各个装备点击
        /// </summary>
        private void ChangeSelectWeapon(Transform trans)
        {
            // The slot must be stored first, because both GetSelectEquipID and the IsBuy key below
            // read it.
            int roleId = RoleLvlManager.Instance.GetRoleId();//当前人物Id
                                                             //选择好了equip_SelectID，获取主Panel的属性
            SetSelectEquipID(trans.gameObject);

            weaponProperty.ShowMainPro(roleId, GetEquipID(GetSelectEquipID()));

            // The key is built by text concatenation, e.g. role 1002 and slot 3 give "10023",
            // which equals role id times ten plus slot while the slot is a single digit.
            weaponProperty.IsBuy(Int32.Parse(roleId.ToString() + equip_SelectID));
        }

        private void SetSelectEquipID(GameObject go)
        {
            // The GameObject name must be an integer; int.Parse throws otherwise.
            equip_SelectID = Int32.Parse(go.name);
        }
        /// <summary>
        /// 每个武器购买后的界面中图标显示
        /// </summary>
        /// <param name="go"></param>
        /// <param name="index"></param>
        public void SetEquipIcon(GameObject go, int index)
        {
            // index is a 1-based slot, so slot 1 uses the first sprite of the role's list; a slot
            // above the list's count or an unlisted role leaves the image unchanged.
            int roleId = RoleLvlManager.Instance.GetRoleId();//当前人物Id

            switch (roleId)
            {
                case 1005:
                    if (index <= weaponProperty.tudou_spr.Count)
                    {
                        go.GetComponent<Image>().sprite = weaponProperty.tudou_spr[index-1];
                    }
                    break;
                case 1004:
                    if (index <= weaponProperty.xq_spr.Count)
                    {
                        go.GetComponent<Image>().sprite = weaponProperty.xq_spr[index-1];
                    }
                    break;
                case 1003:
                    if (index <= weaponProperty.tsxl_spr.Count)
                    {
                        go.GetComponent<Image>().sprite = weaponProperty.tsxl_spr[index-1];
                    }
                    break;
                case 1002:
                    if (index <= weaponProperty.yss_spr.Count)
                    {
                        go.GetComponent<Image>().sprite = weaponProperty.yss_spr[index-1];
                    }
                    break;
                case 1001:
                    if (index <= weaponProperty.jwy_spr.Count)
                    {
                        go.GetComponent<Image>().sprite = weaponProperty.jwy_spr[index-1];
                    }
                    break;
            }
        }
    }

}
