/*
 * Drives a bag menu panel that shows an info pane for one selected equipment or material and lets
 * the player sell it or move to the strengthen menu. SetValue stores the item, opens the pane with
 * its animation if it was hidden, and fills the nested InfoView. InfoView's select delegate, wired
 * to RealSell in Awake, receives the quantity chosen in the sell number box that Sell opens. The
 * fields equipment, mat and isEquipment hold the current selection, and SetValue nulls one of
 * equipment and mat whenever it sets the other. Closing and strengthening play the menu animation
 * backward and do the menu change in its revert-finish callback.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Growth
{
    public class BagMenuNewView : MonoBehaviour {
        private const string menuMotionClip = "BagMenuMotion";
        private const string infoViewMotionClip = "BagMenuInfoViewMotion";
        public InfoView infoView;
        public GameObject infoViewNode;
        public LegacyAnimationPlayer menuAnimationPlayer;
        public LegacyAnimationPlayer infoViewAnimationPlayer;
        private Equipment equipment;
        private MaterialItem mat;
        private bool isEquipment;
        /// <summary>
        /// Wires the info view's quantity callback so that a count confirmed in the sell box
        /// reaches RealSell.
        /// </summary>
        void Awake() {
            infoView.select = RealSell;
        }
        /// <summary>
        /// Each time the menu opens, the info pane starts hidden and the menu animation plays
        /// forward; MOVE_DOWN here is paired with the MOVE_UP that OnClose broadcasts.
        /// </summary>
        void OnEnable() {
            infoViewNode.SetActive(false);
            menuAnimationPlayer.PlayForward(menuMotionClip);

            EventManager.InvokeEventDelegate("MOVE_DOWN");
        }
	
        /// <summary>
        /// Objects that are neither Equipment nor MaterialItem are ignored, leaving the previous
        /// selection and pane as they were. The pane's open animation plays only when the pane was
        /// hidden, so picking another item while it is open just refreshes its contents.
        /// </summary>
        public void SetValue(System.Object obj) {
            if (obj is Growth.Equipment) {
                equipment = obj as Growth.Equipment;
                mat = null;
                isEquipment = true;
                if (!infoViewNode.activeInHierarchy) {
                    infoViewNode.SetActive(true);
                    infoViewAnimationPlayer.PlayForward(infoViewMotionClip);
                }
                infoView.Equipment = equipment;
            } else if (obj is Growth.MaterialItem) {
                mat = obj as Growth.MaterialItem;
                equipment = null;
                isEquipment = false;
                if (!infoViewNode.activeInHierarchy) {
                    infoViewNode.SetActive(true);
                    infoViewAnimationPlayer.PlayForward(infoViewMotionClip);
                }
                infoView.Material = mat;
            }
        }

        /// <summary>
        /// Called with the quantity chosen in the sell box. Equipment is sold only when num is 1,
        /// as a one-element list. Every other case takes the material branch, which sells a new
        /// MaterialItem with the same ID and count num; for example, choosing 3 from a stack sells
        /// that ID with number 3. With equipment selected and num other than 1, mat is null, so
        /// nothing is sold. The pane is hidden on every path.
        /// </summary>
        public void RealSell(int num) {
            if (isEquipment && num == 1) {
                if (equipment != null) {
                    List<Equipment> equips = new List<Equipment>();
                    equips.Add(equipment); 

                    PlayerBagManager.GetInstance().SellItems(equips, new List<MaterialItem>());
                    equipment = null;
                }
            } else {
                if (mat != null) {
                    List<Growth.MaterialItem> mats = new List<Growth.MaterialItem>();
                    mats.Add(new Growth.MaterialItem(mat.ID, num));

                    PlayerBagManager.GetInstance().SellItems(new List<Equipment>(), mats);
                    mat = null;
                }
            }
            infoViewNode.SetActive(false);
        }

        /// <summary>
        /// Opens the sell number box with infoView as the caller, so its GetPrice and GetMaxCount
        /// bound the choice and its SelectComplete returns the count. With no selection this does
        /// nothing.
        /// </summary>
        public void Sell() {
            if (equipment != null) {
                MenuStateManager.GetInstance().ShowSellNumBox(infoView, equipment.iconSpriteName, equipment.name);
            } else if (mat != null) {
                MenuStateManager.GetInstance().ShowSellNumBox(infoView, mat.iconSpriteName, mat.name);
            }
        }


        /// <summary>
        /// The strengthen menu is entered only after the menu's revert animation ends, through the
        /// callback. The strengthen info view receives the equipment right away, before that
        /// happens.
        /// </summary>
        public void Strengthen() {
            menuAnimationPlayer.revertFinishCallBack = () => MenuController.GetInstance().EnterMenu("Equipment strengthen");
            menuAnimationPlayer.PlayRevert(menuMotionClip);
            infoViewAnimationPlayer.PlayRevert(infoViewMotionClip);

            if (equipment != null) {
                GameObject obj = MenuController.GetInstance().GetMenu("Equipment strengthen");
                EquipmentStrengthenInfoView view = obj.GetComponentInChildren<EquipmentStrengthenInfoView>();
                if (view) {
                    view.Equipment = equipment;
                }
            }
        }

        /// <summary>
        /// The menu exits in the revert-finish callback, so it stays up until its animation
        /// completes. The info pane reverts only if it is showing.
        /// </summary>
        public void OnClose() {
            if (infoViewNode.activeInHierarchy) {
                infoViewAnimationPlayer.PlayRevert(infoViewMotionClip);
            }
            menuAnimationPlayer.revertFinishCallBack = () => MenuController.GetInstance().ExitMenu();
            menuAnimationPlayer.PlayRevert(menuMotionClip);
            EventManager.InvokeEventDelegate("MOVE_UP");
        }

        /// <summary>
        /// Serializable so its widget references can be set in the inspector. As the sell box
        /// caller, it reports the shown price and stack size and passes the chosen count on to
        /// select.
        /// </summary>
        [System.Serializable]
        public class InfoView : ISellNumBoxCaller
        {
            public UISprite icon;
            public UILabel name;
            /// <summary>
            /// Largest count the sell box may offer: 1 for equipment, the stack size for a
            /// material.
            /// </summary>
            public int _number;
            public UILabel number;
            /// <summary>
            /// Unit price handed to the sell box: worthGold for equipment, priceOfGold for a
            /// material.
            /// </summary>
            public int _price;
            public UILabel price;
            public UIGrid grid;
            public UILabel infoUp;
            public UILabel infoDown;
            public GameObject sellButton;
            public GameObject equipedTips;

            public System.Action<int> select;


            /// <summary>
            /// Write-only. Skill descriptions are appended to infoUp, each followed by a newline.
            /// Equipment with isCurrent set hides the sell button and shows the equipped tip in its
            /// place.
            /// </summary>
            public Equipment Equipment {
                set {
                    icon.spriteName = value.iconSpriteName;
                    name.text = value.name;
                    _number = 1;
                    number.text = "1";
                    _price = value.worthGold;
                    price.text = value.worthGold.ToString();

                    infoUp.gameObject.SetActive(true);
                    infoUp.text = string.Empty;
                    foreach (EquipmentSkillObj obj in value.skills) {
                        infoUp.text += obj.desc + "\n";
                    }
                    infoDown.text = value.describe;

                    if (value.isCurrent) {
                        sellButton.SetActive(false);
                        equipedTips.SetActive(true);
                    } else {
                        sellButton.SetActive(true);
                        equipedTips.SetActive(false);
                    }
                }
            }


            /// <summary>
            /// Write-only. Hides infoUp, which carries only equipment skill lines, and always shows
            /// the sell button.
            /// </summary>
            public MaterialItem Material {
                set {
                    icon.spriteName = value.iconSpriteName;
                    _number = value.number;
                    name.text = value.name;
                    _price = value.priceOfGold;
                    number.text = value.number.ToString();
                    price.text = value.priceOfGold.ToString();

                    infoUp.gameObject.SetActive(false);
                    infoDown.text = value.describe;
                    sellButton.SetActive(true);
                    equipedTips.SetActive(false);
                }
            }

            /// <summary>
            /// Does nothing when no select callback is assigned.
            /// </summary>
            public void SelectComplete(int num) {
                if (select != null) {
                    select(num);
                }
            }

            public int GetPrice() {
                return _price;
            }

            public int GetMaxCount() {
                return _number;
            }
        }
    }
}
