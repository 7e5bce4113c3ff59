/*
 * Runs the pre-battle screen for both endless and level modes. Awake finds the named child
 * objects, and Start fills the shop grid and wires every button; the Start button deducts energy,
 * plays the energy animation and then loads the battle. The screen's state is read from the
 * MainTownController singleton: the current actor ID drives the level-max buttons, the purchase
 * check and the recharge dialog ID. The events subscribed in OnEnable refresh those buttons when
 * the actor changes or a purchase succeeds. CheckPackageType runs first in Start, so any
 * promotional package dialog opens before the screen is built.
 */
using gamedef;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SocialPlatform;

public class BattleReadyController : BaseSingleton<BattleReadyController> {

    /// <summary>
    /// Parent of the shop item rows; each child's index must match the same index in list.
    /// </summary>
    private Transform grid;
    /// <summary>
    /// Looked up by sprite name in GetIcon.
    /// </summary>
    public Sprite[] itemIcons;
    /// <summary>
    /// Indexed by ConsumeType value minus one in GetConsumeIcon.
    /// </summary>
    public Sprite[] consumeIcons;

    private GameObject back;
    private GameObject start;
    private GameObject arrowLeft;
    private GameObject arrowRight;
    /// <summary>
    /// Shop definitions with consecutive IDs from 70001, in the same order as the grid children.
    /// </summary>
    private List<ShopDefine> list = new List<ShopDefine>();
    /// <summary>
    /// Chosen in Start from UIContext.Args[0], or Endless when there is no context; it decides
    /// which launch path the Start button takes.
    /// </summary>
    private LevelType type;
    private Transform energyAnim;
    /// <summary>
    /// Only set when UIContext passes a second argument; otherwise it stays 0.
    /// </summary>
    private uint levelID;

    private GameObject pk_SLTG, btn_RoleMax, btn_WeaponMax;
    private Transform item_WLBX;

    void Awake() {
        // The prefab must contain every child name searched below; if one is missing, .gameObject
        // throws a NullReferenceException.
        base.Awake();
        this.grid = UITools.RecursiveSearch(this.transform, "Grid");
        this.back = UITools.RecursiveSearch(this.transform, "Back").gameObject;
        this.arrowLeft = UITools.RecursiveSearch(this.transform, "ArrowLeft").gameObject;
        this.arrowRight = UITools.RecursiveSearch(this.transform, "ArrowRight").gameObject;
        this.start = UITools.RecursiveSearch(this.transform, "Start").gameObject;
        this.energyAnim = UITools.RecursiveSearch(this.transform, "EnergyAnim");
        // Moves the town's actor model to its "Endless" position while this screen is open; the
        // Back button resets it with an empty name.
        BaseSingleton<MainTownController>.Instance.switchActor.SetActorPosition("Endless", false);
        this.pk_SLTG = UITools.RecursiveSearch(transform, "Image_SLTG").gameObject;
        btn_RoleMax = UITools.RecursiveSearch(transform, "RoleLvlMax").gameObject;
        btn_WeaponMax = UITools.RecursiveSearch(transform, "WeaponLvlMax").gameObject;
        item_WLBX = UITools.RecursiveSearch(transform, "Item_WLBX");
    }

    void OnEnable() {
        // Subscribes only while the screen is active, so the refresh handlers never run on a
        // disabled or destroyed screen.
        GlobalEvent.MainTownCurrent += MainTownCurrent;
        GlobalEvent.BuySuccess += BuySuccess;
    }
    void OnDisable() {
        GlobalEvent.MainTownCurrent -= MainTownCurrent;
        GlobalEvent.BuySuccess -= BuySuccess;
    }

    void Start() {
        // Runs before the context is read, so a promotional dialog and the actor switch it may
        // make happen first.
        CheckPackageType();
        UIContext context = GetComponent<UIContext>();
        if (context == null) {
            this.type = LevelType.Endless;
        } else {
            // Args are boxed objects. Args[0] must be a boxed int for this cast, and Args[1] must
            // be a boxed uint, or unboxing throws.
            this.type = (LevelType)(int)context.Args[0];
            if (context.Args.Length > 1)
                this.levelID = (uint)context.Args[1];
        }

        BaseSingleton<AudioController>.Instance.PlayMusic(AudioController.SoundType.BattleReady);

        // Reads consecutive shop IDs until the first missing one. For example, if 70001–70004
        // exist and 70005 does not, list holds four entries.
        int id = 70001;
        while (true) {
            ShopDefine shopDefine = ShopConfigHelper.Instance.Get((uint)id);
            if (shopDefine != null) {
                this.list.Add(shopDefine);
                id++;
            } else {
                break;
            }
        }

        for (int i = 0; i < this.list.Count; i++) {
            // Gets or instantiates the i-th child, so grid child i shows list[i]; the buy callback
            // in InitBox relies on that pairing.
            Transform trans = UITools.GetChildInstantiate(i, this.grid);
            UITools.AddChild(trans.gameObject, this.grid);
            trans.GetComponent<ItemProp>().Show(this.list[i]);
        }
        UITools.SetGridSizeDelta(this.grid, this.list.Count);

        UIEventListenerForUGUI.Get(back).onClick = go => {

            //返回主场景建模位置
            if (BaseSingleton<MainTownController>.Instance != null) {
                BaseSingleton<MainTownController>.Instance.switchActor.SetActorPosition(string.Empty, true);
            }

            BaseSingleton<UIManager>.Instance.Close();
        };
        // Refreshes the level-max buttons for the actor that is already selected, because the
        // MainTownCurrent event only fires on a later change.
        MainTownCurrent(BaseSingleton<MainTownController>.Instance.switchActor.currentID);
        UIEventListenerForUGUI.Get(this.arrowLeft).onClick = p => {
            BaseSingleton<MainTownController>.Instance.DispatchOnClickArrow(MainTownController.Direction.Left);
        };
        UIEventListenerForUGUI.Get(this.arrowRight).onClick = p => {
            BaseSingleton<MainTownController>.Instance.DispatchOnClickArrow(MainTownController.Direction.Right);
        };

        UIEventListenerForUGUI.Get(this.start).onClick = go => {
            //如果购买了这个角色 正常使用
            if (BaseSingleton<SaveDataManager>.Instance.HasPlayerActor((uint)BaseSingleton<MainTownController>.Instance.switchActor.currentID)) {
                if (this.type == LevelType.Endless) {
                    //无尽模式:
                    BaseSingleton<MainTownController>.Instance.SetData();
                    BaseSingleton<MainTownController>.Instance.DeductionEnergy(() => {
                        // Stops the Start image from taking clicks once energy is spent, so the
                        // launch cannot run twice during the animation.
                        go.GetComponent<Image>().raycastTarget = false;
                        PlayerEnergy(() => {
                            LocalMode.Instance.Level = LevelType.Endless;
                            Loader.JoinEndlessGame();
                        });
                    });
                } else {
                    // SetData and the LevelID assignment run before the level lookup, so they
                    // still take effect when the lookup fails and no energy is deducted.
                    BaseSingleton<MainTownController>.Instance.SetData();
                    LocalMode.Instance.playerInfo.LevelID = levelID;
                    LevelDefine define;
                    define = LevelConfigHelper.Instance.Get(LocalMode.Instance.playerInfo.LevelID);
                    if (define == null) {
                        Logger.Error("没有此关卡的ID" + LocalMode.Instance.playerInfo.LevelID);
                        return;
                    }
                    BaseSingleton<MainTownController>.Instance.DeductionEnergy(() => {
                        //闯关模式:
                        go.GetComponent<Image>().raycastTarget = false;
                        PlayerEnergy(() => {
                            LocalMode.Instance.Level = LevelType.LevelIn;
                            Loader.LoadScene(define.SceneName);
                        });
                    });
                }
            } else {
                // The dialog ID is derived from the actor ID. For example, currentID 1003 gives
                // 80000 + 3 = 80003.
                var dialog = BaseSingleton<UIManager>.Instance.OpenUI("RechargePackage",(int)80000+(BaseSingleton<MainTownController>.Instance.switchActor.currentID-1000)).GetComponent<RechargePackageController>();
                if (dialog != null && BaseSingleton<SDKManager>.Instance.PackageType == SDKManager.PackageTypeEnum.MoreDialog) {
                    // When the recharge dialog closes, switches to the owned actor with the
                    // highest role level.
                    dialog.closeCall = () => {
                        var dic = new Dictionary<int, int>();
                        // Collects the role level of every owned actor from 1001 to 1005, keyed by
                        // actor ID.
                        for (int i = 1005; i >= 1001; i--) {
                            var item = BaseSingleton<SaveDataManager>.Instance.GetActorData(i.ToString());
                            if (item != null && BaseSingleton<SaveDataManager>.Instance.HasPlayerActor((uint)i)) {
                                var define = RoleLevelConfigHelper.Instance.Get(item.roleLvlID.ToString());
                                dic.Add(i,define.Level);
                            }
                        }
                        int level = 0;
                        int index = 1001;
                        foreach (var item in dic) {
                            // A strict comparison, so an equal level does not replace the current
                            // pick. With no owned actors, index stays 1001 and SwitchActor(1) is
                            // called.
                            if (item.Value > level) {
                                level = item.Value;
                                index = item.Key;
                            }
                        }
                        BaseSingleton<MainTownController>.Instance.switchActor.SwitchActor(index - 1000);
                    };
                }
            }
        };

        UIEventListenerForUGUI.Get(this.pk_SLTG).onClick = p => {
            BaseSingleton<UIManager>.Instance.OpenUI("Package", 10004);
        };

        InitMaxBtn();//一键满级
        InitBox(80004);//武林宝箱
    }



    /// <summary>
    /// Linear search by sprite name; logs an error and returns null when no sprite matches.
    /// </summary>
    public Sprite GetIcon(string iconName) {
        foreach (var item in this.itemIcons) {
            if (item.name == iconName)
                return item;
        }
        Logger.Error("NotFind ShopItem Iconsprite!![" + iconName + "]");
        return null;
    }


    public Sprite GetConsumeIcon(ConsumeType type) {
        // Maps a consume type value to its icon, offset by one: a ConsumeType with value 1 uses
        // consumeIcons[0].
        return this.consumeIcons[(int)type - 1];
    }



    /// <summary>
    /// 玩家体力动画
    /// </summary>
    private void PlayerEnergy(System.Action call) {
        // Shows the energy cost as a negative number taken from the endless consume setting in the
        // game config.
        this.energyAnim.GetChild(0).GetComponent<Text>().text = "-" + ConfigLoader.Config.GameConfig.Property[0].EndlessConsume;
        // Fades in over 0.65 s and then out over 0.3 s, while the label rises 30 units over 0.8 s.
        // The callback runs when the rise ends, at 0.8 s, before the fade-out finishes at about
        // 0.95 s.
        this.energyAnim.GetComponent<CanvasGroup>().DOFade(1f, 0.65f).SetEase(Ease.OutQuad).OnComplete(() => {
            this.energyAnim.GetComponent<CanvasGroup>().DOFade(0f, 0.3f).SetEase(Ease.OutQuad);
        });
        this.energyAnim.DOLocalMoveY(this.energyAnim.localPosition.y + 30f, 0.8f).SetEase(Ease.OutQuad).OnComplete(() => {
            call();
        });
    }

    /// <summary>
    /// The actor ID argument is not used; the buttons are rebuilt from switchActor.currentID.
    /// </summary>
    private void MainTownCurrent(int id) {
        InitMaxBtn();
    }

    private void BuySuccess() {
        // Calls InitMaxBtn through MainTownCurrent and then again directly, so both buttons are
        // rebuilt twice per purchase.
        MainTownCurrent(BaseSingleton<MainTownController>.Instance.switchActor.currentID);
        InitMaxBtn();
    }

    /// <summary>
    /// Passes the current actor ID and each button to MainTownController, which sets up the role
    /// and weapon level-max purchases for that actor.
    /// </summary>
    private void InitMaxBtn() {
        MainTownController.BuyRoleLevelMax(BaseSingleton<MainTownController>.Instance.switchActor.currentID,
            btn_RoleMax);

        MainTownController.BuyWeaponLevelMax(BaseSingleton<MainTownController>.Instance.switchActor.currentID,
            btn_WeaponMax);
    }

    private void InitBox(uint shopID) {
        ShopDefine shop = ShopConfigHelper.Instance.Get(shopID);
        // The package is looked up through the shop entry's LinkID.
        PackageDefine package = PackageConfigHelper.Instance.Get(shop.LinkID);

        Text desc = item_WLBX.FindChild("Desc").GetComponent<Text>();
        Text name = item_WLBX.FindChild("Name").GetComponent<Text>();

        name.text = "武林宝箱";
        GameObject btn_Buy = item_WLBX.FindChild("Buy").gameObject;

        var rewards = new List<uint>();
        var numbers = new List<Int32>();

        // RewardID and Count are parallel '/'-separated lists. For example, "101/102" with "5/1"
        // gives rewards [101, 102] and numbers [5, 1].
        var rewardIDs = package.RewardID.Split('/');
        var counts = package.Count.Split('/');
        for (int i = 0; i < rewardIDs.Length; i++) {
            rewards.Add(uint.Parse(rewardIDs[i]));
            numbers.Add(int.Parse(counts[i]));
        }

        // "-1" means there is no extra item. "id/count" adds that count, and a single "id" adds a
        // count of 1.
        if (package.GiveItemID != "-1") {
            var ids = package.GiveItemID.Split('/');
            if (ids.Length > 1) {
                rewards.Add(uint.Parse(ids[0]));
                numbers.Add(int.Parse(ids[1]));
            } else {
                rewards.Add(uint.Parse(ids[0]));
                numbers.Add(1);
            }
        }

        // Concatenation with a null string yields the appended text, so the description starts at
        // the first reward.
        string str = null;
        for (int i = 0; i < rewards.Count; ++i) {
            // Each reward ID is resolved as an item first, then as an equipment level, then as an
            // actor. If none match, only the separating comma is appended.
            ItemDefine item=ItemConfigHelper.Instance.Get(rewards[i]);
            if (item == null) {
                EquipLevelDefine equip = EquipLevelConfigHelper.Instance.Get(rewards[i].ToString());
                if (equip == null) {
                    var role = ActorConfigHelper.Instance.Get(rewards[i]);
                    if (role != null) {
                        str += role.Name;
                        str += "×";
                        str += numbers[i];
                    }
                } else {
                    str += equip.Name;
                    str += "×";
                    str += numbers[i];
                }
            } else {
                str += item.Name;
                str += "×";
                str += numbers[i];
            }

            str += ",";
        }
        // Appends the price and its currency name after the reward list.
        str += string.Format("购买仅需{0}{1}",ShopController.GetItemPrice(shop),UITools.ConverConsumeTypeToString((ConsumeType)shop.ConsumeType));
        desc.text = str;

        UIEventListenerForUGUI.Get(btn_Buy).onClick = p=> {
            // On a successful purchase, stores the package and redraws every grid row from list,
            // so owned counts shown in the rows can change.
            ShopController.CheckBuy(shop, ShopController.GetItemPrice(shop), (ConsumeType)shop.ConsumeType, () => {
                GoodsItem.SavePackage(shop);
                for (int i = 0; i < grid.childCount; i++) {
                    grid.GetChild(i).GetComponent<ItemProp>().Show(this.list[i]);
                }
            });
        };
    }

    /// <summary>
    /// 检测弹窗的类型
    /// </summary>
    private void CheckPackageType() {
        // Shows no package dialog while the tutorial step is 11 or lower.
        if (LocalMode.Instance.NewGuideID <= 11) {
            return;
        }
        switch (BaseSingleton<SDKManager>.Instance.PackageType) {
            case SDKManager.PackageTypeEnum.MoreDialog:
                // Scans actors from 1005 down to 1001 and selects the first one not owned. For
                // example, if 1005 is owned and 1004 is not, it calls SwitchActor(4). If all are
                // owned, the actor is unchanged.
                for (int i = 1005; i >= 1001; i--) {
                    if (!BaseSingleton<SaveDataManager>.Instance.HasPlayerActor((uint)i)) {
                        BaseSingleton<MainTownController>.Instance.switchActor.SwitchActor(i - 1000);
                        break;
                    }
                }
                BaseSingleton<UIManager>.Instance.OpenUI("Package", 10011);
                // After the first purchase, opens package 10004 once, then replaces buyCall with a
                // handler that only clears itself. Closing that package also clears buyCall, so
                // the chain ends after one follow-up.
                BaseSingleton<MainTownController>.Instance.buyCall = () => {
                    UIPackageManager package = null;
                    package = BaseSingleton<UIManager>.Instance.OpenUI("Package", 10004).GetComponent<UIPackageManager>();
                    package.closeCall = () => {
                        BaseSingleton<MainTownController>.Instance.buyCall = null;
                    };
                    BaseSingleton<MainTownController>.Instance.buyCall = () => {
                        BaseSingleton<MainTownController>.Instance.buyCall = null;
                    };
                };
                break;
            case SDKManager.PackageTypeEnum.LessDialog:
                break;
            case SDKManager.PackageTypeEnum.NormalDialog:
                break;
            default:
                break;
        }
    }
}
