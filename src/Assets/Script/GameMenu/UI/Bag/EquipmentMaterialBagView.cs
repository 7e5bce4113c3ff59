/*
 * Runs a bag screen that lists equipment by type, or materials, in one tabbed scroll view, tracks
 * the highlighted item, and supports a sell mode where the player ticks several items and sells
 * them together. Two STSVManagers, one for equipment and one for materials, share the same scroll
 * view and item prefab. Their item setters read the current selection, the sell lists and
 * sellModeFlag, so any change to those shows only after a Refresh or Invalide. Bag events
 * subscribed in Awake drive selection, sell ticks and reloads, and OnDestroy removes the same
 * handlers. OnEnable resets the sell state, then after one frame turns the weapon tab on and
 * reloads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace Growth
{
    public class EquipmentMaterialBagView : MonoBehaviour
    {
        public enum Mode
        {
            weapon,
            mount,
            ornament,
            all
        }
        public SimpleTabScrollView stsl;
        public GameObject equipmentItemPrefab;
        public UIGrid grid;
        private STSVManager<Growth.Equipment, BagMenuItemNew> stsvManager = new STSVManager<Growth.Equipment, BagMenuItemNew>();
        public UIToggle weaponToggle;
        public UIToggle mountToggle;
        public UIToggle ornamentToggle;
        public UIToggle materialToggle;



        private STSVManager<Growth.MaterialItem, BagMenuItemNew> _stsvManager = new STSVManager<Growth.MaterialItem, BagMenuItemNew>();
        /// <summary>
        /// Equipment ticked for sale in sell mode. SellSelect fills it, and it is emptied after a
        /// sale, on cancel and on enable.
        /// </summary>
        private List<Growth.Equipment> sellEquipments = new List<Growth.Equipment>();
        /// <summary>
        /// Material entries ticked for sale; each entry's own number is used in the price total.
        /// </summary>
        private List<Growth.MaterialItem> sellMats = new List<Growth.MaterialItem>();
        public Growth.Equipment selectEquipment;
        public Growth.MaterialItem selectMaterial;
        /// <summary>
        /// True while sell mode is shown; the item setters and the sell view read it on every
        /// refresh.
        /// </summary>
        public bool sellModeFlag;
        public BagMenuSellView sellView;

        public Mode mode {
            set {
            }
        }

        private void SetMode(object obj) {
            mode = (Mode)obj;
        }
        void ToggleSet(UIToggle t, bool active, bool value = false) {
            t.value = value;
            t.gameObject.SetActive(active);
        }

        void Awake() {
            stsvManager.SimpleTabScrollView = stsl;
            stsvManager.itemPrefab = equipmentItemPrefab;
            // Equipment highlighting compares by reference with selectEquipment, and the sell tick
            // uses List.Contains on sellEquipments.
            stsvManager.customSetItem = (Growth.Equipment m, BagMenuItemNew v) => {
                v.isSelect = (m == selectEquipment);
                v.isSellSelect = sellEquipments.Contains(m);
                v.isSellMode = sellModeFlag;
                v.equipment = m;
            };

            _stsvManager.SimpleTabScrollView = stsl;
            _stsvManager.itemPrefab = equipmentItemPrefab;
            _stsvManager.customSetItem = (Growth.MaterialItem m, BagMenuItemNew v) => {
                v.isSelect = (m == selectMaterial);
                v.isSellMode = sellModeFlag;
                v.isSellSelect = sellMats.Contains(m);
                v.material = m;
            };
            // Each handler registered here has a matching removal in OnDestroy.
            EventManager.RegisterHandler("EUQIPMENT_LEVEL_UP", LevelUpCallBack);
            EventManager.RegisterHandler("NEW_BAGMENU_UPDATE", Refresh);
            EventManager.RegisterHandler("NEW_BAGMENU_INVALIDE", Invalide);
            EventManager.RegisterHandler("NEW_SELCELT_SELL_ITEM", SellSelect);
            EventManager.RegisterHandler("NEW_UNSELCELT_SELL_ITEM", SellUnSelect);
            EventManager.RegisterHandler("NEW_BAGMENU_MODE", SetMode);
            EventManager.RegisterHandler("EQUIPMENT_STRENGTHEN_CHANGE_ITEM", Select);
        }



        void OnDestroy() {
            EventManager.RemoveHandler("EUQIPMENT_LEVEL_UP", LevelUpCallBack);
            EventManager.RemoveHandler("NEW_BAGMENU_UPDATE", Refresh);
            EventManager.RemoveHandler("NEW_BAGMENU_INVALIDE", Invalide);
            EventManager.RemoveHandler("NEW_SELCELT_SELL_ITEM", SellSelect);
            EventManager.RemoveHandler("NEW_UNSELCELT_SELL_ITEM", SellUnSelect);
            EventManager.RemoveHandler("NEW_BAGMENU_MODE", SetMode);
            EventManager.RemoveHandler("EQUIPMENT_STRENGTHEN_CHANGE_ITEM", Select);
        }

        /// <summary>
        /// Reopening always leaves sell mode and drops ticked items, then shows bag usage as item
        /// count against curBagCapacity.
        /// </summary>
        void OnEnable() {
            sellModeFlag = false;
            sellView.ShowNormal();
            sellEquipments.Clear();
            sellMats.Clear();
            int allItems = PlayerCharacters.Instance.PlayerBag.AllItemCountNew;
            sellView.UpdateStorageRoom(allItems, PlayerBag.curBagCapacity);
            StartCoroutine(update());
        }

        /// <summary>
        /// The weapon tab is switched on one frame after enabling, and then every list is reloaded.
        /// </summary>
        IEnumerator update() {
            yield return null;
            weaponToggle.value = true;
            Invalide();
        }

        /// <summary>
        /// Full reload: each Show method reads its container only when its toggle is both on and
        /// active in the hierarchy. The equipment tabs share one manager, so only the last matching
        /// one stays shown, while materials use the other manager. It also resets the sell view's
        /// mode and storage count.
        /// </summary>
        void Invalide() {
            ShowWeapon();
            ShowMount();
            ShowOrnament();
            ShowMaterial();
            if (sellModeFlag == true) {
                sellView.ShowSell();
            } else {
                sellView.ShowNormal();
            }
            int allItems = PlayerCharacters.Instance.PlayerBag.AllItemCountNew;
            sellView.UpdateStorageRoom(allItems, PlayerBag.curBagCapacity);
        }

        void LevelUpCallBack(System.Object obj) {
            Refresh();
        }

        /// <summary>
        /// Lighter than Invalide: it re-applies the item setters to the equipment manager's items
        /// without reloading any container, and the material manager is not touched. It then
        /// updates the sell view and, if a player avatar exists, redraws it.
        /// </summary>
        void Refresh() {
            stsvManager.InvalidItems();
            if (sellModeFlag == true) {
                sellView.ShowSell();
            } else {
                sellView.ShowNormal();
            }
            int allItems = PlayerCharacters.Instance.PlayerBag.AllItemCountNew;
            sellView.UpdateStorageRoom(allItems, PlayerBag.curBagCapacity);
            if (PlayerAvatar.GetInstance()) {
                PlayerAvatar.GetInstance().RefreshAvatar(false);
            }
        }

        void ShowWeapon() {
            if (weaponToggle.gameObject.activeInHierarchy == true && weaponToggle.value) {
                stsvManager.ModelList = PlayerBagManager.GetInstance().weaponContainer.ToBaseList();
                stsvManager.Refresh();
            }
        }

        void ShowMount() {
            if (mountToggle.gameObject.activeInHierarchy == true && mountToggle.value) {
                stsvManager.ModelList = PlayerBagManager.GetInstance().mountContainer.ToBaseList();
                stsvManager.Refresh();
            }
        }

        void ShowOrnament() {
            if (ornamentToggle.gameObject.activeInHierarchy == true && ornamentToggle.value) {
                stsvManager.ModelList = PlayerBagManager.GetInstance().ornamentContainer.ToBaseList();
                stsvManager.Refresh();
            }
        }

        void ShowMaterial() {
            if (materialToggle.gameObject.activeInHierarchy == true && materialToggle.value) {
                _stsvManager.ModelList = PlayerBagManager.GetInstance().materialContainer.ToList();
                _stsvManager.Refresh();
            }
        }

        /// <summary>
        /// The first press only turns sell mode on. A later press sells every ticked item, if there
        /// are any, and clears both lists, and sell mode stays on. Refresh runs in both cases.
        /// </summary>
        public void OnClickSell() {
            if (sellModeFlag == true) {
                if (sellEquipments.Count > 0 || sellMats.Count > 0) {
                    PlayerBagManager.GetInstance().SellItems(sellEquipments, sellMats);
                    sellEquipments.Clear();
                    sellMats.Clear();
                }
            } else {
                sellModeFlag = !sellModeFlag;
            }
            Refresh();
        }

        /// <summary>
        /// Leaves sell mode and discards the ticks without selling.
        /// </summary>
        public void OnClickCancelSell() {
            sellModeFlag = false;
            sellMats.Clear();
            sellEquipments.Clear();
            Refresh();
        }

        /// <summary>
        /// Anything that is not a MaterialItem goes through an as-cast to Equipment, so other types
        /// set selectEquipment to null. Selecting one kind does not clear the other kind's
        /// selection.
        /// </summary>
        void Select(System.Object obj) {
            if (obj is Growth.MaterialItem) {
                selectMaterial = obj as Growth.MaterialItem;
                Refresh();
            } else {
                selectEquipment = obj as Growth.Equipment;
                Refresh();
            }
        }
        /// <summary>
        /// 出售装备动作
        /// </summary>
        /// <param name="obj"></param>
        public void SellUnSelect(System.Object obj) {
            // Equipment is removed by reference. A material is matched by ID, and only the first
            // entry with that ID is removed. The sell total is then recomputed.
            if (obj is Growth.Equipment) {
                Growth.Equipment equip = obj as Growth.Equipment;
                if (sellEquipments.Contains(equip)) {
                    sellEquipments.Remove(equip);
                }
            } else if (obj is Growth.MaterialItem) {
                Growth.MaterialItem mat = obj as Growth.MaterialItem;
                Growth.MaterialItem target = null;
                foreach (Growth.MaterialItem t in sellMats) {
                    if (t.ID == mat.ID) {
                        target = t;
                        break;
                    }
                }
                if (target != null) {
                    sellMats.Remove(target);
                }
            }
            UpdateSellInfo(sellEquipments, sellMats);
        }

        /// <summary>
        /// Adds without checking for duplicates, so a repeated select adds the item again and
        /// counts it twice in the total.
        /// </summary>
        public void SellSelect(System.Object obj) {
            if (obj is Growth.Equipment) {
                Growth.Equipment equip = (obj as Growth.Equipment);
                sellEquipments.Add(equip);
            } else if (obj is Growth.MaterialItem) {
                Growth.MaterialItem mat = obj as Growth.MaterialItem;
                sellMats.Add(mat);
            }
            UpdateSellInfo(sellEquipments, sellMats);
        }

        /// <summary>
        /// Total gold is each equipment's worthGold plus each material's priceOfGold times its
        /// number; for example, one item worth 50 and 3 materials priced 10 give 80.
        /// </summary>
        void UpdateSellInfo(List<Growth.Equipment> equips, List<Growth.MaterialItem> mats) {
            int count = 0;
            foreach (Growth.Equipment e in equips) {
                count += e.worthGold;
            }
            foreach (Growth.MaterialItem m in mats) {
                count += m.priceOfGold * m.number;
            }
            sellView.UpdateSellInfo(count);
        }

        public void LookLeft() {
            TurnTo(true);
        }

        public void LookRight() {
            TurnTo(false);
        }

        /// <summary>
        /// Both arrow buttons delegate to the scroll view; true turns left.
        /// </summary>
        public void TurnTo(bool left) {
            stsl.TurnTo(left);
        }

        /// <summary>
        /// Closes by popping the top panel from the menu controller.
        /// </summary>
        public void Close() {
            MenuController.GetInstance().PopPanel();
        }
    }
}
