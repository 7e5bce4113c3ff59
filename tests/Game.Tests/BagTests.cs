using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The bag, the pet house's purchase and the handbook, on the role the game-server stand-in logs in (two cats in the
    // package PlayerBag.InitAllBag unpacks) and on the game's resource tables.
    public class BagTests
    {
        // PlayerCharacters.PlayerBag is internal to the game's assembly: read as the game's own classes read it.
        static PlayerBag Bag
        {
            // The property is looked up by name on each read; if it were renamed, GetProperty
            // would give null and the read would throw NullReferenceException.
            get { return (PlayerBag)typeof(PlayerCharacters).GetProperty("PlayerBag", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PlayerCharacters.Instance); }
        }

        internal static void NewDataManager()
        {
            // Runs before any object of the test is made; LogIn and the handbook test both start
            // here.
            Loop.Reset();
            var go = new GameObject("DataManager");
            go.AddComponent<DataStatistics>();
            go.AddComponent<DataManager>();
        }

        internal static GameServer LogIn()
        {
            NewDataManager();
            var server = new GameServer();
            NetworkManager.Instance.Connect(Configuration.Instance.DirServer_IP_QQ, server.Port);
            PlayerCharacters.Instance.SendRoleLoginREQ();
            // The role login is done only once the unpacked bag holds its two pets; after that,
            // each test's reads of Bag see the server's data.
            Wait(() => Bag.equipmentBag.PetBag.petRecord.Count == 2);
            return server;
        }

        internal static void Wait(Func<bool> done)
        {
            // Gives up after 300 rounds, about 3 s of sleeping (300 × 10 ms) and 6 s of game time
            // (300 × 0.02 s), without failing; the assertions after each Wait decide whether the
            // awaited state came.
            for (int i = 0; i < 300 && !done(); i++)
            {
                Thread.Sleep(10);
                Loop.Frame(0.02f);
            }
        }

        // Closes once the answers still on their way have come in: the server answers in order, a heartbeat last.
        internal static void Close(GameServer server)
        {
            PlayerCharacters.Instance.SendHeartBeatREQ();
            Wait(() => PlayerCharacters.Instance.IsHeartBeatRSP);
            // The socket is closed before the server is stopped, once the heartbeat has shown that
            // nothing is still on its way.
            NetworkManager.Instance.CloseSocket();
            server.Stop();
        }

        [Fact]
        public void BagMenuShowsTheRolesCountAndAsksForAChoiceBeforeSelling()
        {
            GameServer server = LogIn();
            try
            {
                GameObject go = new GameObject("BagMenu");
                // Unity runs no Awake or OnEnable on an inactive object, so the controller starts
                // only at SetActive(true), when all of its fields are wired.
                go.SetActive(false);
                BagMenuController bag = go.AddComponent<BagMenuController>();
                bag.title = Child(go, "Title").AddComponent<UILabel>();
                bag.equipmentGroup = Group(go, "Equipment", true);
                bag.materialGroup = Group(go, "Material", false);
                bag.sellView = SellView(go);
                bag.bagMenuItemPrefab = RowPrefab();
                var tips = new List<string>();
                // Only the tip's title is kept, so the test can look for the localized text the
                // bag asks for.
                EventManager.RegisterHandler("INIT_TIPSWINDOW", new Action<object>(args => tips.Add(((TipsWindow.TipWindowArgs)args).title)));
                Bag.AddItem(new PKGMETA.DT_HERO { iHeroID = 1, iHeroLevel = 1, dwSeq = 7 });   // a hero bought earlier
                go.SetActive(true);

                // Three stored items: the two pets of the login plus the hero added above, out of
                // the bag's current capacity.
                Assert.Equal("3/" + global::PlayerBag.curBagCapacity, bag.sellView.storageRoom.text);
                BaseBagMenuItem[] rows = go.GetComponentsInChildren<BaseBagMenuItem>();
                // Only one row is built for the tab that is on, although the storage count is
                // three.
                Assert.Single(rows);
                // The first click only turns sell mode on and shows the sell bar.
                bag.OnClickSellBtn();
                Assert.True(bag.sellView.sellNode.activeSelf);
                // The second click, with nothing chosen, sells nothing and raises the tip asking
                // for a choice.
                bag.OnClickSellBtn();
                Assert.Contains(Localization.Get("SelectSellGoods"), tips);
                UICamera.Click(rows[0].gameObject);   // chosen for sale
                Assert.Equal("1", bag.sellView.sellCount.text);
                UICamera.Click(rows[0].gameObject);   // and taken back
                Assert.Equal("0", bag.sellView.sellCount.text);
                // Nothing was sold, so both pets are still in the record.
                Assert.Equal(2, Bag.equipmentBag.PetBag.petRecord.Count);
            }
            finally
            {
                Close(server);
            }
        }

        // The newer bag (EquipmentMaterialBagView, CampsiteMenu's) lists the weapons the role login put in PlayerBagManager;
        // in sell mode a tap on a row chooses it for sale, at its worth, and a second tap takes it back.
        [Fact]
        public void NewBagListsTheRolesWeaponsAndATapChoosesOneForSale()
        {
            GameServer server = LogIn();
            try
            {
                Growth.EquipmentMaterialBagView view = NewBagView();

                BagMenuItemNew[] rows = view.GetComponentsInChildren<BagMenuItemNew>();
                // Assert.Equal on two sequences compares them element by element, so the rows must
                // follow the container's order.
                Assert.Equal(Growth.PlayerBagManager.GetInstance().weaponContainer.ToBaseList(), rows.Select(r => r.equipment));
                view.OnClickSell();
                UICamera.Click(rows[0].gameObject);
                // In this bag the sell bar shows the gold the choice is worth, not how many rows
                // are chosen.
                Assert.Equal(rows[0].equipment.worthGold.ToString(), view.sellView.sellCount.text);
                UICamera.Click(rows[0].gameObject);
                Assert.Equal("0", view.sellView.sellCount.text);
            }
            finally
            {
                Close(server);
            }
        }

        // The spare weapon and the fragments chosen in sell mode are sold: their rows go, and once the tip's OK is tapped the
        // menu's gold effect (AddSellScript) adds the price the sell bar showed.
        [Fact]
        public void SellingTheSpareWeaponAndTheFragmentsPaysTheirPrice()
        {
            GameServer server = LogIn();
            try
            {
                var oks = new List<Action>();
                // This handler takes four arguments and keeps only the OK callback, so the test
                // can confirm the sale itself.
                EventManager.RegisterHandler("INIT_TIPSWINDOW", new Action<object, int, Action, Action>((args, style, ok, cancel) => oks.Add(ok)));
                GameObject effect = new GameObject("AddSell");
                // The gold effect gets its particle and Animation while inactive and is enabled
                // before the bag opens.
                effect.SetActive(false);
                AddSellScript gold = effect.AddComponent<AddSellScript>();
                gold.particle = new GameObject("Particle");
                gold.addAnimation = effect.AddComponent<Animation>();
                effect.SetActive(true);
                Growth.EquipmentMaterialBagView view = NewBagView();
                uint money = Bag.RoleMoney;
                view.OnClickSell();
                // Single requires exactly one weapon that is not the current one; the current
                // weapon stays unsold.
                UICamera.Click(view.GetComponentsInChildren<BagMenuItemNew>().Single(r => !r.equipment.isCurrent).gameObject);
                // Clicking the material tab re-lists the view, and the sell-mode choice made on
                // the weapon tab is kept for the sale.
                UICamera.Click(view.materialToggle.gameObject);
                BagMenuItemNew[] fragments = view.GetComponentsInChildren<BagMenuItemNew>();
                Assert.Equal(2, fragments.Length);
                foreach (BagMenuItemNew row in fragments) UICamera.Click(row.gameObject);
                // The price is read from the sell bar before selling, so the money check below
                // compares against what the player was shown.
                int price = int.Parse(view.sellView.sellCount.text);
                // The second OnClickSell submits the sale; it goes on only after the confirmation
                // tip's OK is called below.
                view.OnClickSell();
                Wait(() => oks.Count > 0);
                oks[0]();
                Wait(() => Bag.RoleMoney != money);

                Assert.Empty(view.GetComponentsInChildren<BagMenuItemNew>());
                // Only the current weapon is left.
                Assert.Single(Growth.PlayerBagManager.GetInstance().weaponContainer.ToBaseList());
                // For example, 1000 gold and a shown price of 240 must end at 1240.
                Assert.Equal(money + price, Bag.RoleMoney);
            }
            finally
            {
                Close(server);
            }
        }

        // The Growth bag as the menu holds it: its tabs (radio toggles that re-list the view), the page view and the row
        // BagMenuItemNew, and the sell bar; opened with the weapons listed.
        static Growth.EquipmentMaterialBagView NewBagView()
        {
            GameObject go = new GameObject("BagMenuNew");
            go.SetActive(false);
            var view = go.AddComponent<Growth.EquipmentMaterialBagView>();
            // Only the scroll view of the equipment group is used. The tabs come from the four
            // toggles made below.
            view.stsl = Group(go, "Equipment", true).simpleTabScrollView;
            GameObject assets = new GameObject("Assets");
            // Children of this inactive root are inactive in the hierarchy, so the row used as a
            // prefab runs no code of its own.
            assets.SetActive(false);
            GameObject row = Child(assets, "BagItemNew");
            row.AddComponent<BoxCollider>();
            row.AddComponent<DragDispatch>();
            BagMenuItemNew item = row.AddComponent<BagMenuItemNew>();
            item.icon = Child(row, "Icon").AddComponent<UISprite>();
            item.levelOrNumber = Child(row, "Level").AddComponent<UILabel>();
            item.selectFlag = Child(row, "Select");
            item.sellFlag = Child(row, "SellMode");
            item.sellSelectFlag = Child(row, "SellSelect");
            view.equipmentItemPrefab = row;
            foreach (string t in new[] { "Weapon", "Mount", "Ornament", "Material" })
            {
                UIToggle toggle = Child(go, t + "Toggle").AddComponent<UIToggle>();
                // NGUI toggles that share a non-zero group act as radio buttons, so turning one
                // tab on turns the others off.
                toggle.group = 1;
                // EventDelegate finds the method by the name given here, so tapping a tab calls
                // the view's Invalide.
                toggle.onChange.Add(new EventDelegate(view, "Invalide"));
                // Each toggle fills the public field named from the lowercased tab name, e.g.
                // "Material" gives materialToggle, which the selling test clicks; if the field
                // were missing, GetField would give null and the call would throw.
                typeof(Growth.EquipmentMaterialBagView).GetField(t.ToLower() + "Toggle").SetValue(view, toggle);
            }
            view.sellView = SellView(go);
            go.SetActive(true);
            // One frame lets the view's Start run, which lists the weapons before the caller looks
            // for rows.
            Loop.Frame(0.02f);
            return view;
        }

        // The bag's row (BaseBagMenuItem with its icon, level and sell marks, DragDispatch) and the page its scroll view makes (TabManager
        // with its tween, scroll view and grid), as the inspector names them (under an inactive root, as a prefab).
        static GameObject RowPrefab()
        {
            GameObject assets = new GameObject("Assets");
            assets.SetActive(false);
            GameObject row = Child(assets, "BagItem");
            row.AddComponent<BoxCollider>();
            row.AddComponent<DragDispatch>();
            BaseBagMenuItem item = row.AddComponent<BaseBagMenuItem>();
            item.icon = Child(row, "Icon").AddComponent<UISprite>();
            item.level = Child(row, "Level").AddComponent<UILabel>();
            item.sellModeNode = Child(row, "SellMode");
            item.sellingFlag = Child(row, "Selling");
            item.sellingCount = Child(row, "SellingCount").AddComponent<UILabel>();
            item.newFlag = Child(row, "New");
            return row;
        }

        static GameObject TabPrefab()
        {
            GameObject assets = new GameObject("Assets");
            assets.SetActive(false);
            GameObject tab = Child(assets, "Tab");
            tab.AddComponent<TweenPosition>();
            GameObject view = Child(tab, "ScrollView");
            // NGUI's UIScrollView takes the UIPanel on its own object, so the panel is added
            // before the scroll view.
            view.AddComponent<UIPanel>();
            TabManager manager = tab.AddComponent<TabManager>();
            manager.scrollview = view.AddComponent<UIScrollView>();
            manager.grid = Child(view, "Grid").AddComponent<UIGrid>();
            return tab;
        }

        // The bag's sell bar: the storage count in normal mode, the chosen count and gold in sell mode.
        static BagMenuSellView SellView(GameObject parent)
        {
            BagMenuSellView view = Child(parent, "SellView").AddComponent<BagMenuSellView>();
            view.normalNode = Child(view.gameObject, "Normal");
            view.sellNode = Child(view.gameObject, "Sell");
            view.storageRoom = Child(view.normalNode, "StorageRoom").AddComponent<UILabel>();
            view.sellCount = Child(view.sellNode, "SellCount").AddComponent<UILabel>();
            view.sellGold = Child(view.sellNode, "SellGold").AddComponent<UILabel>();
            return view;
        }

        // A tab of the bag (its inspector's group): the toggle and the scroll view with its page label and ends.
        static BagMenuController.BagItemGroup Group(GameObject parent, string name, bool on)
        {
            GameObject view = Child(parent, name + "View");
            GameObject toggle = Child(parent, name + "Toggle");
            // Only the equipment tab passes on = true, so the bag opens on that tab.
            toggle.AddComponent<UIToggle>().value = on;
            SimpleTabScrollView tabs = view.AddComponent<SimpleTabScrollView>();
            tabs.lbl_count_info = Child(view, "CountInfo").AddComponent<UILabel>();
            tabs.left_position = Child(view, "Left").transform;
            tabs.right_position = Child(view, "Right").transform;
            tabs.tab_prefabs = TabPrefab();
            // The group carries the view's transform, its scroll view and the toggle object, which
            // is what the controller's inspector holds for one tab.
            return new BagMenuController.BagItemGroup { viewNode = view.transform, simpleTabScrollView = tabs, toggle = toggle };
        }

        [Fact]
        public void SellingTwoPetsTakesThemOutAndPaysTheirPrice()
        {
            GameServer server = LogIn();
            try
            {
                // The gold is read after login, so the check below counts only this sale.
                uint gold = Bag.RoleMoney;
                Bag.SendSellItem(new List<BaseEquipmentItem>(Bag.equipmentBag.PetBag.PetList));
                Wait(() => Bag.equipmentBag.PetBag.petRecord.Count == 0);

                Assert.Empty(Bag.equipmentBag.PetBag.petRecord);
                // Both pets start at level 1, so each sells for that level's dwSellPrice; at a
                // price of 50, 1000 gold becomes 1100.
                Assert.Equal(gold + 2 * DataManager.GetInstance().resContainer.GetResPetLevel(1).dwSellPrice, Bag.RoleMoney);
            }
            finally
            {
                Close(server);
            }
        }

        [Fact]
        public void BuyingAPetPaysTheMarketPriceAndItsModelLoads()
        {
            GameServer server = LogIn();
            try
            {
                var manager = new PetItemManager();
                manager.Init();
                PetItemManager.ShopItemInfo info = manager.CheckPetItemShopInfo(2);   // pet 2 starts at ResPetLevel 2
                // Pet 2's shop entry is bought by its shop id; the wait below ends once the server
                // has added it as a third pet.
                manager.BuyPetItemRequest(PKGMETA.ITEM_TYPE.ITEM_TYPE_PET, info.id, 2, 2);
                Wait(() => Bag.equipmentBag.PetBag.petRecord.Count == 3);

                PetItem pet = Bag.equipmentBag.PetBag.PetList.Find(p => p.ID == 2);
                // The role starts with GameServer.Gold, so only the coin price must be gone.
                Assert.Equal(GameServer.Gold - info.coinPrices, Bag.RoleMoney);
                PetManager pets = new GameObject("PetManager").AddComponent<PetManager>();
                // PetManager is given just this pet's whilteIcon, and GetPet must return a model
                // carrying CutePet.
                pets.pets = new[] { pet.whilteIcon };
                Assert.NotNull(pets.GetPet(pet.whilteIcon).GetComponent<CutePet>());
            }
            finally
            {
                Close(server);
            }
        }

        [Fact]
        public void APetDearerThanTheRolesDiamondsIsRefused()
        {
            GameServer server = LogIn();
            try
            {
                var manager = new PetItemManager();
                manager.Init();
                PetItemManager.ShopItemInfo info = manager.CheckPetItemShopInfo(4);   // pet 3, sold for diamonds
                var tips = new List<string>();
                EventManager.RegisterHandler("INIT_TIPSWINDOW", new Action<object>(args => tips.Add(((TipsWindow.TipWindowArgs)args).title)));
                manager.BuyPetItemRequest(PKGMETA.ITEM_TYPE.ITEM_TYPE_PET, info.id, 3, 4);
                // The wait ends on the refusal tip, and no pet is added.
                Wait(() => tips.Contains(Localization.Get("NotEnoughDiamond")));

                // This checks the test's premise: the price is above the diamonds the server gives
                // the role.
                Assert.True(info.diamondPrices > GameServer.Diamond);
                Assert.Contains(Localization.Get("NotEnoughDiamond"), tips);
                // The refusal leaves both the pets and the diamonds as the login set them.
                Assert.Equal(2, Bag.equipmentBag.PetBag.petRecord.Count);
                Assert.Equal(GameServer.Diamond, Bag.RoleDiamond);
            }
            finally
            {
                Close(server);
            }
        }

        [Fact]
        public void PetHouseListsTheOwnedAndSoldPetsAndRefusesTheLotteryWhenFull()
        {
            GameServer server = LogIn();
            try
            {
                var tips = new List<string>();
                EventManager.RegisterHandler("INIT_TIPSWINDOW", new Action<object>(args => tips.Add(((TipsWindow.TipWindowArgs)args).title)));
                PetHouseController house = PetHouse();

                // OrderBy makes the check independent of list order: the two owned cats (id 1)
                // plus pets 2 and 3.
                Assert.Equal(new[] { 1, 1, 2, 3 }, house.OtherPetList.ConvertAll(p => p.ID).OrderBy(id => id));
                Assert.Equal(4, house.GetItems().Length);
                // Every entry must have its model instantiated under its mount.
                Assert.All(house.GetItems(), item => Assert.NotNull(item.petModelMount.GetComponentInChildren<CutePet>()));
                // Every pet in the list is owned or for sale, so the lottery is refused with the
                // PetAllGet tip.
                house.ClickLottery();
                Assert.Contains(Localization.Get("PetAllGet"), tips);
            }
            finally
            {
                Close(server);
            }
        }

        // Equip on an owned pet's entry: the server's answer makes it the current pet and its entry shows it equipped, and
        // the scene's waiting sign stays off once the answer is in.
        [Fact]
        public void EquippingAPetMarksItsEntry()
        {
            GameServer server = LogIn();
            try
            {
                // The timeout manager puts its waiting sign under rootNode, which the check at the
                // end searches.
                var timeOut = new GameObject("NetworkTimeOutManager").AddComponent<NetworkTimeOutManager>();
                timeOut.rootNode = new GameObject("UIRoot");
                timeOut.waitPrefab = new GameObject("Waiting");
                // Only an entry whose pet's seq is in the role's record is owned and can be
                // equipped.
                PetHouseItem entry = PetHouse().GetItems().First(i => Bag.equipmentBag.PetBag.petRecord.ContainsKey(i.pet.seq));
                entry.Equip();
                Wait(() => entry.selected.activeSelf);

                Assert.Equal(entry.pet.seq, Bag.equipmentBag.PetBag.curPet.seq);
                Assert.True(entry.selected.activeSelf);
                // buttonItems is filled in the order Buy, GradeUp, Max, Equip, so index 3 is the
                // equip button, whose disabled label must show the equipped text.
                Assert.Equal("已装备", entry.buttonItems[3].disLabel.text);
                // 50 frames of 0.02 s let one second of game time pass after the answer before the
                // check.
                for (int i = 0; i < 50; i++) Loop.Frame(0.02f);
                // StartsWith matches Unity's clones, which are named "Waiting(Clone)".
                Assert.DoesNotContain(timeOut.rootNode.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("Waiting"));
            }
            finally
            {
                Close(server);
            }
        }

        // The pet house as the menu holds it (TutorialManage with the pet house's own step, the controller with its camera,
        // scroll bar, marker and entry), opened.
        static PetHouseController PetHouse()
        {
            GameObject tutorials = new GameObject("TutorialManage");
            // TutorialManage is wired while inactive, like the menus, so its start-up code sees
            // filled lists.
            tutorials.SetActive(false);
            TutorialManage manage = tutorials.AddComponent<TutorialManage>();
            // The pet house's tutorial step is shown in no menu.
            manage.launchTutorials = new List<TutorialManage.TutorialItem>
            {
                // the pet house's own tutorial step, shown in no menu here
                new TutorialManage.TutorialItem { itemKey = TutorialManage.TutorialDoneStep.Tutorial_25Unlock_StoryMode9, showInMenu = new List<StepEditor.MenuName>() },
            };
            manage.chainTutorials = new List<TutorialManage.TutorialItem>();
            manage.otherTutorials = new List<TutorialManage.TutorialItem>();
            manage.maskManage = Child(tutorials, "MaskManage");
            manage.initMaskPanel = Child(tutorials, "InitMaskPanel");
            tutorials.SetActive(true);
            GameObject go = new GameObject("PetHouse");
            // The controller starts only at SetActive, once its camera, scroll bar, marker and
            // entry prefab are set.
            go.SetActive(false);
            PetHouseController house = go.AddComponent<PetHouseController>();
            house.itemCamera = new GameObject("ItemCamera").AddComponent<Camera>();
            house.bar = new GameObject("ScrollBar").AddComponent<UIScrollBar>();
            house.itemMarker = Child(go, "ItemMarker").transform;
            house.itemPrefeb = PetHouseItemPrefab();
            go.SetActive(true);
            // One frame runs Start, which builds the entries before the caller reads them.
            Loop.Frame(0.02f);
            return house;
        }

        // The pet house's entry its inspector names (under an inactive root, as a prefab is not in the scene): the pet
        // models by name (Resources/Pets), the labels, sprites and the four buttons (buy, grade up, max, equip).
        static PetHouseItem PetHouseItemPrefab()
        {
            GameObject assets = new GameObject("Assets");
            assets.SetActive(false);
            GameObject go = Child(assets, "PetHouseItem");
            PetHouseItem item = go.AddComponent<PetHouseItem>();
            item.petModelMount = Child(go, "ModelMount");
            item.uitexture = go.AddComponent<UITexture>();
            // Models are loaded by name from Resources/Pets; a name that isn't found gives null in
            // the array.
            item.models = new[] { "Cat", "Mouse", "FireDragon" }.Select(n => (GameObject)Resources.Load("Pets/" + n)).ToArray();
            item.bg = Child(go, "Bg").AddComponent<UISprite>();
            item.selectedBg = Child(go, "SelectedBg").AddComponent<UISprite>();
            item.selected = Child(go, "Selected");
            item.selectFX = Child(go, "SelectFX");
            item.petName = Child(go, "Name").AddComponent<UILabel>();
            item.scoreBonus = Child(go, "ScoreBonus").AddComponent<UILabel>();
            item.level = Child(go, "Level").AddComponent<UILabel>();
            item.skillDesc = Child(go, "SkillDesc").AddComponent<UILabel>();
            item.skillEffect = Child(go, "SkillEffect").AddComponent<UILabel>();
            item.buttonItems = new List<PetHouseItem.ButtonItem>();
            foreach (string name in new[] { "Buy", "GradeUp", "Max", "Equip" })
            {
                GameObject button = Child(go, name);
                item.buttonItems.Add(new PetHouseItem.ButtonItem
                {
                    enableBtObj = Child(button, "Enable"), disableBtObj = Child(button, "Disable"),
                    label = Child(button, "Label").AddComponent<UILabel>(), disLabel = Child(button, "DisLabel").AddComponent<UILabel>(),
                    buttonIcon = Child(button, "Icon").AddComponent<UISprite>(),
                });
            }
            return item;
        }

        /// <summary>
        /// The new object is active itself, but it is inactive in the hierarchy when the parent is
        /// inactive, which the prefab builders rely on.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        [Fact]
        public void HandbookListsItsHeroWeaponMountAndPet()
        {
            // The handbook reads only the resource tables, so no server or login is needed.
            NewDataManager();
            GameObject go = new GameObject("HandBook");
            go.SetActive(false);
            HandBook book = go.AddComponent<HandBook>();
            GameObject view = new GameObject("ScrollView");
            view.transform.SetParent(go.transform);
            view.AddComponent<UIPanel>();
            book.handBookScrollView = view.AddComponent<UIScrollView>();
            // The markers are left unparented; the check on petItemMarker counts the entries
            // placed under it.
            book.heroitemMarker = new GameObject("HeroMarker");
            book.weaponitemMarker = new GameObject("WeaponMarker");
            book.mountitemMarker = new GameObject("MountMarker");
            book.petItemMarker = new GameObject("PetMarker");
            // This entry isn't kept under an inactive root like the other prefabs; it stays in the
            // scene as an active object.
            book.itemPrefeb = ItemPrefab();
            go.SetActive(true);
            Loop.Frame(0.02f);

            Assert.Single(book.heroItemList);
            Assert.Single(book.weaponItemList);
            Assert.Single(book.mountItemList);
            Assert.Single(book.petList);
            // Exactly one entry is placed under the pet marker, and the click below taps it.
            Assert.Equal(1, book.petItemMarker.transform.childCount);

            // tapping the pet's entry opens the pet's detail panel (MenuStateManager and the menu's panel, as the scene holds them)
            GameObject menus = new GameObject("MenuController");
            // MenuController and the panel are wired while inactive; the panel stays off until the
            // tap opens it.
            menus.SetActive(false);
            GameObject panel = new GameObject("PetDetailPanel");
            panel.transform.SetParent(menus.transform);
            panel.SetActive(false);
            panel.AddComponent<UIPanel>();
            PetDetail detail = panel.AddComponent<PetDetail>();
            detail.icon = panel.AddComponent<UISprite>();
            detail.petName = new GameObject("Name").AddComponent<UILabel>();
            detail.level = new GameObject("Level").AddComponent<UILabel>();
            detail.desc = new GameObject("Desc").AddComponent<UILabel>();
            MenuController controller = menus.AddComponent<MenuController>();
            // No menus, only the pet's detail panel, so the tap can open nothing else.
            controller.menus = new GameObject[0];
            controller.panels = new[] { panel };
            menus.SetActive(true);
            // MenuStateManager is made only after MenuController is active, the order the scene
            // has them in.
            new GameObject("MenuStateManager").AddComponent<MenuStateManager>();
            // Tapping the first child of the pet marker must show the panel with that pet's name.
            UICamera.Click(book.petItemMarker.transform.GetChild(0).gameObject);
            Assert.True(panel.activeSelf);
            Assert.Equal(book.petList[0].itemName, detail.petName.text);
        }

        // The entry the handbook's inspector names: an icon, the four grade names and the grade's stars.
        static HandBookItem ItemPrefab()
        {
            GameObject go = new GameObject("HandBookItem");
            HandBookItem item = go.AddComponent<HandBookItem>();
            item.sprite = go.AddComponent<UISprite>();
            item.whiteName = new GameObject("White").AddComponent<UILabel>();
            item.greenName = new GameObject("Green").AddComponent<UILabel>();
            item.blueName = new GameObject("Blue").AddComponent<UILabel>();
            item.purpleName = new GameObject("Purple").AddComponent<UILabel>();
            item.gradeView = go.AddComponent<GradeView>();
            // An empty star array, so the grade view needs no star objects.
            item.gradeView.stars = new GameObject[0];
            return item;
        }
    }
}
