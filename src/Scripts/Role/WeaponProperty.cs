/*
 * Drives the detail panel for one character's selected weapon slot. Awake looks up its child
 * widgets once. When WeaponSelect calls ShowMainPro, the panel fills level, name, attack, defense,
 * crit and stars from the equipment-level config. IsBuy then uses save data to pick the equip
 * button, the equipped badge or the not-owned badge. The selected slot is shared with the
 * WeaponSelect under the "Content" child, which in turn reads the sprite lists held here. Pressing
 * equip writes the new worn state for the current role and then calls the town's actor switcher;
 * the back image hides the panel root held in main.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace UIRole
{
    /// <summary>
    /// 每个人物各个装备栏的属性显示(父物体：WeaponProperty)
    /// </summary>
    public class WeaponProperty : MonoBehaviour
    {
        /// <summary>
        /// GO : WeaponSelect_
        /// </summary>
        public GameObject main;
        private GameObject lvl;
        private GameObject star;
        private GameObject icon;
        private GameObject _name;
        private GameObject atk;
        private GameObject def;
        private GameObject doub;

        private GameObject equip;
        private GameObject hasEquip;
        private GameObject hasNo;
        private GameObject back;

        private WeaponSelect wpSelect;
        
        /// <summary>
        /// One sprite list per role, indexed by slot minus one: WeaponSelect.SetEquipIcon picks
        /// tudou_spr, xq_spr, tsxl_spr, yss_spr and jwy_spr for roles 1005, 1004, 1003, 1002 and
        /// 1001 respectively.
        /// </summary>
        public List<Sprite> tudou_spr;
        public List<Sprite> xq_spr;
        public List<Sprite> tsxl_spr;
        public List<Sprite> yss_spr;
        public List<Sprite> jwy_spr;
        
        void Awake()
        {
            // Child widgets are found by name anywhere under this object and cached once here;
            // every later refresh writes through these cached references.
            this.lvl = UITools.RecursiveSearch(transform, "Text_Level").gameObject;
            this._name = UITools.RecursiveSearch(transform, "Text_WeaponName").gameObject;
            this.atk = UITools.RecursiveSearch(transform, "Text_AttackForce").gameObject;
            this.def = UITools.RecursiveSearch(transform, "Text_Defense").gameObject;

            this.icon = UITools.RecursiveSearch(transform, "Image_Weapon").gameObject;

            this.star = UITools.RecursiveSearch(transform, "Star").gameObject;

            this.doub = UITools.RecursiveSearch(transform, "Text_Double").gameObject;

            this.equip = UITools.RecursiveSearch(transform, "Button_Equip").gameObject;

            this.hasEquip = UITools.RecursiveSearch(transform, "Image_HasEquip").gameObject;

            this.hasNo = UITools.RecursiveSearch(transform, "Image_HasNo").gameObject;

            this.back = UITools.RecursiveSearch(transform, "Image_Back").gameObject;

            // The WeaponSelect sits under this panel and the two work as a pair: this class reads
            // the selected slot from it, and it calls back into ShowMainPro and IsBuy.
            this.wpSelect = UITools.RecursiveSearch(transform, "Content").GetComponent<WeaponSelect>();
        }

        void Start()
        {
            // Hides the panel root referenced by main rather than this object itself.
            UIEventListenerForUGUI.Get(back).onClick = delegate (GameObject p) 
            {
                this.main.SetActive(false);
            };
              // Handlers are attached in Start, after Awake has resolved back and equip.
              UIEventListenerForUGUI.Get(equip).onClick = ChangeEquipState;

        }
        /// <summary>
        /// Equip button handler: plays the sound, marks the selected slot's saved item as worn,
        /// shows the equipped badge in place of the button, then calls the actor switch.
        /// </summary>
        private void ChangeEquipState(GameObject go)
        {
            AudioController.Instance.PlaySound(global::AudioController.SoundType.Equip_weapon);
            int roleId = RoleLvlManager.Instance.GetRoleId();
            int wpId = wpSelect.GetSelectEquipID();
            // The save entry is looked up by role id times ten plus slot, e.g. role 1002 with slot
            // 3 reads key "10023"; its ID becomes the newly worn item.
            SaveDataManager.EquipData equip_ = BaseSingleton<SaveDataManager>.Instance.GetEquipData((roleId * 10 + wpId).ToString());
            SaveCurrentEquipId(equip_.ID);
            this.equip.SetActive(false);
            hasEquip.SetActive(true);

            // Runs only after SaveCurrentEquipId has written both entries, passing the switcher's
            // currentID minus 1000.
            BaseSingleton<MainTownController>.Instance.switchActor.SwitchActor(MainTownController.Instance.switchActor.currentID - 1000);
        }
        /// <summary>
        /// 保存当前装备的id
        /// </summary>
        /// <param name="newEquipId"></param>
        public void SaveCurrentEquipId(int newEquipId)
        {
            // The previously worn ID is read before either save below, so later writes cannot
            // change which item it refers to.
            int rodeId = RoleLvlManager.Instance.GetRoleId();//当前人物Id
            int currentEquipId = SaveDataManager.Instance.GetUsedEquipData(rodeId).ID;//当前人物已穿戴装备Id
            SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(newEquipId, 1));//新穿戴上的装备ID保存
            SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(currentEquipId, 0));//之前已穿戴的装备置为未穿上的状态
        }

        /// <summary>
        /// 显示就是选中的物体的属性
        /// </summary>
        public void ShowMainPro(int roleID, int equipID)
        {
            //设置STAR显示
            gamedef.EquipLevelDefine equip = EquipLevelConfigHelper.Instance.Get(equipID.ToString());
            // Stars are children of the Star object: all are hidden first, then the first
            // equip.Star of them are shown, e.g. Star 3 leaves children 0 to 2 active.
            for (int i = 0; i < star.transform.childCount; i++)
            {
                star.transform.GetChild(i).gameObject.SetActive(false);
            }
            for (int j = 0; j < equip.Star; j++)
            {
                star.transform.GetChild(j).gameObject.SetActive(true);
            }
            lvl.transform.GetComponent<Text>().text = equip.Level.ToString();
            _name.transform.GetComponent<Text>().text = equip.Name;
            atk.transform.GetComponent<Text>().text = equip.Atk.ToString();
            def.transform.GetComponent<Text>().text = equip.Def.ToString();
            // Crit is stored as a fraction and shown as a percentage, e.g. 0.5 becomes "50%".
            doub.transform.GetComponent<Text>().text = (equip.Cri * 100).ToString() + "%";

            // The key is role id times ten plus the selected slot, and SetIcon takes it back to
            // the slot with modulo ten, e.g. role 1003, slot 2 gives 10032 and then 2.
            SetIcon(icon, roleID, roleID * 10 + wpSelect.GetSelectEquipID());
        }

        private void SetIcon(GameObject go, int roleId, int wpId)
        {
            wpSelect.SetEquipIcon(go, wpId % 10);
        }
        /// <summary>
        /// Lets other code replace the main icon with a given sprite directly.
        /// </summary>
        public void SetEquipIcon(Sprite icon_)
        {
            this.icon.GetComponent<Image>().sprite = icon_;
        }
        /// <summary>
        /// wepId is the save key, role id times ten plus slot. With no save entry the weapon counts
        /// as not owned and only the not-owned badge shows; otherwise IsEquip picks between the
        /// equip button and the equipped badge from the entry's isUsed flag.
        /// </summary>
        public void IsBuy(int wepId)
        {
            SaveDataManager.EquipData data = SaveDataManager.Instance.GetEquipData(wepId.ToString());
            if (data == null)
            {
                equip.SetActive(false);
                this.hasEquip.SetActive(false);
                this.hasNo.SetActive(true);
            }
            else
            {
                hasNo.SetActive(false);
                equip.SetActive(true);
                this.hasEquip.SetActive(true);
                IsEquip(wepId);
            }
        }
        /// <summary>
        ///是否装备判定
        /// </summary>
        /// <param name="wepId"></param>
        void IsEquip(int wepId)
        {
            SaveDataManager.EquipData data = SaveDataManager.Instance.GetEquipData(wepId.ToString());
            if (data != null)
            {
                // isUsed 1 means worn and 0 means owned but not worn; any other value leaves the
                // widgets as IsBuy set them.
                switch (data.isUsed)
                {
                    case 1:
                        ChangeState(1);
                        break;
                    case 0:
                        ChangeState(0);
                        break;
                }
            }
        }
        /// <summary>
        /// State 0 shows the equip button and state 1 the equipped badge; both hide the not-owned
        /// badge, and other values change nothing.
        /// </summary>
        private void ChangeState(int state)
        {
            switch (state)
            {
                case 0:
                    equip.SetActive(true);
                    hasEquip.SetActive(false);
                    hasNo.SetActive(false);
                    break;
                case 1:
                    equip.SetActive(false);
                    hasEquip.SetActive(true);
                    hasNo.SetActive(false);
                    break;
            }
        }
    }
}
