/*
 * Drives the role-level panel: Awake caches child UI objects by name, and Start wires the arrow,
 * back and buy buttons, subscribes to the global role-switch and purchase events, and shows the
 * state of the current role. The current role comes from roleID once a switch event has set it,
 * otherwise from the main-town actor switcher. Every later lookup (level record, skills, max
 * level) starts from that id. Level records are resolved through GetRoleLvlID, which first seeds a
 * starting save entry for a role that has none. RoleProperty and RoleSkillManage read this state
 * back through the static Instance, which is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using gamedef;
using System;
using DG.Tweening;
using CnControls;

namespace UIRole
{
    public class RoleLvlManager : MonoBehaviour
    {
        /// <summary>
        /// Found scene-wide in Awake rather than assigned in the Inspector.
        /// </summary>
        [HideInInspector]
        public RoleProperty rolePro;
        [HideInInspector]
        public ClickLvlUp click;
        Transform skill;
        
        /// <summary>
        /// Sprites matched by name against the equipped weapon's IconName in ChangeOpenWpIocn, so
        /// their order in the list does not matter.
        /// </summary>
        public List<Sprite> roleWpIcon;

        /// <summary>
        /// Stays 0 until a MainTownCurrent event arrives; GetRoleId treats 0 as unset and falls
        /// back to the switcher's current id.
        /// </summary>
        int roleID;

        [HideInInspector]
        public int tdMaxLvl = 1001060;
        [HideInInspector]
        public int xqMaxLvl = 1001100;
    

        /// <summary>
        /// Set in Awake; if several instances wake, the last one to wake is the one every caller
        /// reaches.
        /// </summary>
        public static RoleLvlManager Instance;

        void Awake()
        {
            Instance = this;
            // Each named child is expected under this transform, since every result is used
            // without a null check.
            arrowLeft = UITools.RecursiveSearch(transform, "Image_Left").gameObject;
            arrowRight = UITools.RecursiveSearch(transform, "Image_Right").gameObject;
            // Searched across the whole scene, not under this transform; the first match found is
            // used.
            rolePro = FindObjectOfType(typeof(RoleProperty)) as RoleProperty;
            click = FindObjectOfType(typeof(ClickLvlUp)) as ClickLvlUp;
            skill = UITools.RecursiveSearch(transform, "Skill");

            openWeapon = UITools.RecursiveSearch(transform, "Button_ChangeWeapon").GetComponent<Image>();
            buy = UITools.RecursiveSearch(transform,"Image_Buy").gameObject;

            lvl_One = UITools.RecursiveSearch(transform, "Button_LevelUp").gameObject;
            lvl_Max = UITools.RecursiveSearch(transform, "Button_LevelUpMax").gameObject;
            _Max = UITools.RecursiveSearch(transform, "Image_Max").gameObject;
            changeWeapon = UITools.RecursiveSearch(transform,"Button_ChangeWeapon");
            weaponMax = UITools.RecursiveSearch(transform,"Image_WeaponMax").gameObject;

            moneyBuy01 = UITools.RecursiveSearch(transform,"TopLeftBuy");
            moneyBuy02 = UITools.RecursiveSearch(transform,"BottomRightBuy");
            pkBuy = UITools.RecursiveSearch(transform,"RightBuy");
          
        }
        GameObject arrowLeft, arrowRight, buy,lvl_One,lvl_Max,_Max,weaponMax;
        UnityEngine.UI.Image openWeapon;
        Transform changeWeapon, moneyBuy01, moneyBuy02, pkBuy;
        /// <summary>
        /// Switches the panel between the locked and the owned state of roleId. When locked, only
        /// the buy button shows, and the change-weapon image and its parent are blacked out and
        /// made unclickable. When owned, button visibility is handed to UpdateLevelState and both
        /// images are restored to white and clickable.
        /// </summary>
        public void IsBuy(int roleId)
        {
            bool hasActor = BaseSingleton<SaveDataManager>.Instance.HasPlayerActor((uint)roleId);
            if (!hasActor)
            {
                buy.SetActive(true);
                lvl_One.SetActive(false);
                lvl_Max.SetActive(false);
                _Max.SetActive(false);
                weaponMax.SetActive(false);
                changeWeapon.GetComponent<Image>().color = Color.black;
                changeWeapon.parent.GetComponent<Image>().color = Color.black;
                // Without raycastTarget the images receive no pointer events, so the weapon button
                // cannot be pressed while the role is locked.
                changeWeapon.GetComponent<Image>().raycastTarget = false;
                changeWeapon.parent.GetComponent<Image>().raycastTarget = false;
            }
            else
            {
                UpdateLevelState();
                changeWeapon.GetComponent<Image>().color = Color.white;
                changeWeapon.parent.GetComponent<Image>().color = Color.white;
                changeWeapon.GetComponent<Image>().raycastTarget = true;
                changeWeapon.parent.GetComponent<Image>().raycastTarget = true;
            }
        }
    
        void Start()
        {
            // Runs before the listeners are wired, so any package prompt it opens appears on
            // entering the panel.
            CheckPackageType();

            UIEventListenerForUGUI.Get(arrowLeft).onClick = (p) =>
            {
                BaseSingleton<MainTownController>.Instance.DispatchOnClickArrow(MainTownController.Direction.Left);
            };
            UIEventListenerForUGUI.Get(arrowRight).onClick = (p) =>
            {
                BaseSingleton<MainTownController>.Instance.DispatchOnClickArrow(MainTownController.Direction.Right);
            };
            UIEventListenerForUGUI.Get(UITools.RecursiveSearch(transform, "Image_Back").gameObject).onClick = (p) =>
            {
                BaseSingleton<UIManager>.Instance.Close();
            };

            // Both subscriptions are removed in OnDestroy so a destroyed panel is never called
            // back.
            GlobalEvent.MainTownCurrent += SetCurrent;

            GlobalEvent.BuySuccess += CheckBuyRole;
            
            UIEventListenerForUGUI.Get(buy).onClick = BuyRole;

            
            // First display uses the switcher's id directly, because roleID is still 0 at this
            // point.
            Init(BaseSingleton<MainTownController>.Instance.switchActor.currentID);
            InitBoxInfor();

        }
        /// <summary>
        /// Fills the first child of each purchase slot with a fixed shop entry.
        /// </summary>
        void InitBoxInfor()
        {
            InitMoneyBuyInfor(moneyBuy01.GetChild(0), 40003u);
            InitMoneyBuyInfor(moneyBuy02.GetChild(0), 40006u);
            InitPackageBuyInfor(pkBuy.GetChild(0), 80004u);
        }

        /// <summary>
        /// Shows a shop entry in a MoneyBuyDialog. When the dialog's confirm callback runs,
        /// CheckBuy is called with the entry's price and consume type. On success, a bag record is
        /// saved with the entry's LinkID and Count.
        /// </summary>
        public static void InitMoneyBuyInfor(Transform trans, uint shopId)
        {
            ShopDefine shop = ShopConfigHelper.Instance.Get(shopId);
            trans.GetComponent<MoneyBuyDialog>().Show(shop, () =>
            {
                // A price of exactly 0 is treated as free, so CheckBuy gets need_pay false.
                var need_pay = ShopController.GetItemPrice(shop) == 0f ? false : true;
                ShopController.CheckBuy(shop, ShopController.GetItemPrice(shop), (ConsumeType)shop.ConsumeType, () =>
                {
                    var m_Data = new SaveDataManager.BagData(0, 0);
                    m_Data.ID = (int)shop.LinkID;
                    m_Data.Count = shop.Count;
                    BaseSingleton<SaveDataManager>.Instance.SaveBagData(m_Data);
                }, need_pay, () => { });
            }, shop.Count + "元宝", null);
        }
        public static void InitPackageBuyInfor(Transform trans, uint shopId)
        {
            ShopDefine shop = ShopConfigHelper.Instance.Get(shopId);
            trans.GetComponent<PackageItemBuy>().Show(shop);
        }

        /// <summary>
        /// Opens the recharge package whose id is 80000 plus the role id's offset from 1000; for
        /// example, current role 1003 gives 80000 + 3 = 80003.
        /// </summary>
        void BuyRole(GameObject go)
        {
            BaseSingleton<UIManager>.Instance.OpenUI("RechargePackage", 80000 + (BaseSingleton<MainTownController>.Instance.switchActor.currentID - 1000));
        }
        /// <summary>
        /// Runs on every BuySuccess, so the panel leaves the locked state as soon as the role is
        /// owned.
        /// </summary>
        void CheckBuyRole()
        {
            IsBuy(GetRoleId());
        }
        void OnDestroy()
        {
            GlobalEvent.MainTownCurrent -= SetCurrent;
            GlobalEvent.BuySuccess -= CheckBuyRole;
        }
        /// <summary>
        /// 更换武器时 根据角色的iconID 显示对应ID图标
        /// </summary>
        public void ChangeOpenWpIocn()
        {
            // Nothing changes when the role has no equipped weapon. If several sprites share the
            // IconName, the last one wins because the loop never breaks.
            int roleId = GetRoleId();
            SaveDataManager.EquipData data = BaseSingleton<SaveDataManager>.Instance.GetUsedEquipData(roleId);
            if (data != null)
            {
                EquipLevelDefine define = EquipLevelConfigHelper.Instance.Get(data.ID.ToString());
                for (int i = 0; i < roleWpIcon.Count; i++)
                {
                    if (roleWpIcon[i].name == define.IconName)
                    {
                        openWeapon.sprite = roleWpIcon[i];
                    }
                }
            }
        }

       
        /// <summary>
        /// 升级时更新所有的属性
        /// </summary>
        public void UpdateAllData()
        {
            // Each of these reads the current role through GetRoleId, so roleID must already hold
            // the new role before this is called.
            rolePro.ShowProperty();
            click.UpdateProperty();
            skill.GetComponent<RoleSkillManage>().ShowSkillIcon();
            skill.GetComponent<RoleSkillManage>().SetSkillIconColor();
        }
        //获取每个角色的数据
        string GetSkillData()
        {
            // Returns the level record's Skills string, or null when no record exists for the
            // level id.
            int roleId = GetRoleId();
            int roleLvlId = GetRoleLvlID(roleId);
            RoleLevelDefine levelDefine = RoleLevelConfigHelper.Instance.Get(roleLvlId.ToString());
            if (levelDefine != null)
            {
                return levelDefine.Skills;
            }
            return null;
        }

        /// <summary>
        /// The Skills string is a '|'-separated list of id:level pairs. This returns the level of
        /// the pair at skillIndex and puts its id in skillID; for example, "3001:2|3002:0" with
        /// index 1 gives skillID 3002 and level 0. An index outside the list gives level 0 and
        /// skillID 2001.
        /// </summary>
        public int GetSkillLevel(int skillIndex,out int skillID)
        {
            int skillLevel = 0;
            int roleId = GetRoleId();
            int roleLvlId = GetRoleLvlID(roleId);
            RoleLevelDefine levelDefine = RoleLevelConfigHelper.Instance.Get(roleLvlId.ToString());
            string skill = levelDefine.Skills;
            string[] allskill = skill.Split('|');
            if ((skillIndex) < allskill.Length && skillIndex >=0)
            {
                string[] sKill_Level = allskill[skillIndex].Split(':');
                skillID = int.Parse(sKill_Level[0]);
                skillLevel = int.Parse(sKill_Level[1]);
                return skillLevel;
            }
            skillID = 2001;
            return skillLevel;
        }
        public int GetRoleId()
        {
            if (roleID == 0)
            {
                return BaseSingleton<MainTownController>.Instance.switchActor.currentID;
            }
            return roleID;
        }

        /// <summary>
        /// Returns the saved level-record id for roleId. A role with no saved data is first given a
        /// starting record, which is saved and then read back. When the record's RoleId matches
        /// roleId, the record's own ID is parsed and returned; otherwise the saved id is returned
        /// unchanged.
        /// </summary>
        public int GetRoleLvlID(int roleId)
        {
            //判断存储数据中是否有角色数据
            SaveDataManager.ActorData m_Actor = BaseSingleton<SaveDataManager>.Instance.GetActorData(roleId.ToString());
            if (m_Actor == null)
            {
                switch (roleId)
                {
                    // Each of the five known role ids gets its own fixed starting level id, saved
                    // together with the role id.
                    case 1005: BaseSingleton<SaveDataManager>.Instance.SaveActorData(new SaveDataManager.ActorData(1001001, 1005)); break;
                    case 1004: BaseSingleton<SaveDataManager>.Instance.SaveActorData(new SaveDataManager.ActorData(1001061, 1004)); break;
                    case 1003: BaseSingleton<SaveDataManager>.Instance.SaveActorData(new SaveDataManager.ActorData(1001101, 1003)); break;
                    case 1002: BaseSingleton<SaveDataManager>.Instance.SaveActorData(new SaveDataManager.ActorData(1001141, 1002)); break;
                    case 1001: BaseSingleton<SaveDataManager>.Instance.SaveActorData(new SaveDataManager.ActorData(1001171, 1001)); break;
                }
                SaveDataManager.ActorData actorData = BaseSingleton<SaveDataManager>.Instance.GetActorData(roleId.ToString());
                m_Actor = actorData;
            }
            RoleLevelDefine levelDefine = RoleLevelConfigHelper.Instance.Get(m_Actor.roleLvlID.ToString());
            // Compared as strings, because RoleId in the level config is text.
            if (levelDefine.RoleId == roleId.ToString())
            {
                return int.Parse(levelDefine.ID);
            }
            return m_Actor.roleLvlID;
        }

        /// <summary>
        /// 存储武器的状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isUsed"></param>
        public void SaveEquipUse(int id, int isUsed)
        {
            BaseSingleton<SaveDataManager>.Instance.SaveEquipData(new SaveDataManager.EquipData(id, isUsed));
        }

        /// <summary>
        /// A zero id is skipped, so no record is written for it.
        /// </summary>
        public void SaveRoleLvlID(int roleLvlId)
        {
            if (roleLvlId != 0)
            {
                BaseSingleton<SaveDataManager>.Instance.SaveActorData(new SaveDataManager.ActorData(roleLvlId, 0));
            }
        }

        /// <summary>
        /// True once currentLevel reaches or passes the role's configured MaxLevel.
        /// </summary>
        bool IsMaxLevel(int currentLevel)
        {
            int roleId = GetRoleId();
            ActorDefine actorDefine = ActorConfigHelper.Instance.Get((uint)roleId);
            if (currentLevel >= actorDefine.MaxLevel)
            {
                return true;
            }
            return false;
        }
       
       

        /// <summary>
        /// For an owned role at max level, both level-up buttons are hidden and the max badge is
        /// shown; below max, both buttons show and the badge is hidden. The buy button is hidden in
        /// both cases.
        /// </summary>
        public void UpdateLevelState()
        {
            int roleId = GetRoleId();
            int roleLvlId = GetRoleLvlID(roleId);
            RoleLevelDefine levelDefine = RoleLevelConfigHelper.Instance.Get(roleLvlId.ToString());

            if (IsMaxLevel(levelDefine.Level))
            {
                lvl_One.SetActive(false);
                lvl_Max.SetActive(false);
                buy.SetActive(false);
                _Max.SetActive(true);

            }
            else
            {
                lvl_One.SetActive(true);
                lvl_Max.SetActive(true);
                buy.SetActive(false);
                _Max.SetActive(false);
            }
            //判断是否是满级头像武器折扣加点
            MainTownController.BuyWeaponLevelMax(roleId,weaponMax);
        }

        /// <summary>
        /// Assumes each role's level-record ids are consecutive, so the max id is the current id
        /// moved by the gap to MaxLevel; for example, id 1001101 at level 1 with MaxLevel 40 gives
        /// 1001101 - 1 + 40 = 1001140.
        /// </summary>
        public int GetMaxLevelId()
        {
            int roleId = GetRoleId();
            int roleLvlId = GetRoleLvlID(roleId);
            int currentLevel = RoleLevelConfigHelper.Instance.Get(roleLvlId.ToString()).Level;
            ActorDefine actorDefine = ActorConfigHelper.Instance.Get((uint)roleId);
            int Id = roleLvlId - currentLevel + actorDefine.MaxLevel;
            return Id;
        }

        void SetCurrent(int id)
        {
            // Stored first so UpdateAllData and Init both read the newly switched role.
            roleID = id;
            UpdateAllData();
            Init(id);
        }

        public void Init(int roleId)
        {
            ChangeOpenWpIocn();
            IsBuy(roleId);
        }
        //通过skill技能的index 获取对应的技能ID
        public int GetSkillLvlId(int skillIndex)
        {
            // Turns the id:level pair at skillIndex into a skill-level record id. A level of 0 or
            // less is looked up as level 1, so a locked skill still resolves to first-level data.
            // Returns 0 when there is no Skills string or no matching record.
            string allSkillData = GetSkillData();
            if (allSkillData != null)
            {

                string[] skillData = allSkillData.Split('|');
                string[] SKill_Level = skillData[skillIndex].Split(':');
                int skillLeven = 0;
                if (int.Parse(SKill_Level[1]) <= 0)
                {
                    skillLeven = 1;
                }
                else
                {
                    skillLeven = int.Parse(SKill_Level[1]);
                }
                SkillLevelDefine define = SkillLevelConfigHelper.Instance.Get(int.Parse(SKill_Level[0]), skillLeven);
                if (define != null)
                {
                    return define.ID;
                }
                else
                {
                    return 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// Picks the purchase prompts opened on entering the panel, based on the SDK package type.
        /// MoreDialog opens package 10012 and arms buyCall so the next call opens recharge package
        /// 80005. With IsOpenTwice, closing that opens package 10009 and arms buyCall again to open
        /// package 10006. LessDialog runs the 10012 to 80005 step once. NormalDialog opens nothing.
        /// </summary>
        void CheckPackageType()
        {
            switch (BaseSingleton<SDKManager>.Instance.PackageType)
            {
                case SDKManager.PackageTypeEnum.MoreDialog:
                    BaseSingleton<UIManager>.Instance.OpenUI("Package", 10012);
                    // Declared outside the lambda so the nested closeCall closures can clear this
                    // controller's callback later.
                    RechargePackageController packageController = null;
                    // Each step clears or replaces buyCall and closeCall once used, so the chain
                    // moves one step per call and ends with both null.
                    BaseSingleton<MainTownController>.Instance.buyCall = () =>
                    {
                        packageController = BaseSingleton<UIManager>.Instance.OpenUI("RechargePackage", 80005).GetComponent<RechargePackageController>();
                        if (BaseSingleton<SDKManager>.Instance.IsOpenTwice)
                        {
                            packageController.closeCall = () =>
                            {
                                BaseSingleton<MainTownController>.Instance.buyCall = null;
                                packageController.closeCall = null;
                                BaseSingleton<UIManager>.Instance.OpenUI("Package", 10009);
                                BaseSingleton<MainTownController>.Instance.buyCall = () =>
                                {
                                    UIPackageManager manager = BaseSingleton<UIManager>.Instance.OpenUI("Package", 10006).GetComponent<UIPackageManager>();
                                    // After package 10006 opens, either the next buy call or
                                    // closing it clears both callbacks, ending the chain.
                                    BaseSingleton<MainTownController>.Instance.buyCall = () =>
                                    {
                                        BaseSingleton<MainTownController>.Instance.buyCall = null;
                                        manager.closeCall = null;
                                    };
                                    manager.closeCall = () =>
                                    {
                                        BaseSingleton<MainTownController>.Instance.buyCall = null;
                                        manager.closeCall = null;
                                    };
                                };
                            };
                        }
                        else
                        {
                            packageController.closeCall = () =>
                            {
                                BaseSingleton<MainTownController>.Instance.buyCall = null;
                                packageController.closeCall = null;
                            };
                            BaseSingleton<MainTownController>.Instance.buyCall = () =>
                            {
                                BaseSingleton<MainTownController>.Instance.buyCall = null;
                                packageController.closeCall = null;
                            };
                        }
                    };
                    break;
                case SDKManager.PackageTypeEnum.LessDialog:
                    BaseSingleton<UIManager>.Instance.OpenUI("Package", 10012);
                    BaseSingleton<MainTownController>.Instance.buyCall = () =>
                    {
                        // Cleared before opening, so a second buy call cannot reopen the recharge
                        // package.
                        BaseSingleton<MainTownController>.Instance.buyCall = null;
                        var packageController = BaseSingleton<UIManager>.Instance.OpenUI("RechargePackage", 80005).GetComponent<RechargePackageController>();
                        packageController.closeCall = () =>
                        {
                            BaseSingleton<MainTownController>.Instance.buyCall = null;
                            packageController.closeCall = null;
                        };
                    };
                    break;
                case SDKManager.PackageTypeEnum.NormalDialog:
                    break;
            }
        }
    }
}
