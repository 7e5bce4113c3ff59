using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests
    {
        // A saved game's town (past the guide): LevelIn, then LevelMode's Entrance hands on the town's actor and weapon and
        // the level to play (MainTownController.SetData, LevelMode.OnClickEntrance); or, from the NGUI menu, the logged-in
        // DataManager kept and nothing from the town; then the story level's objects as its scene holds them (the level's
        // singletons, the player with its scripts and inspector values, the goal zone and the settlement); the boot's
        // GameMain (UIManager, PropSystem, the audio, SDKManager) is kept into the level. townStart, if given, starts the
        // level from the saved town in place of LevelIn's Entrance.
        internal static MainCharacter Level(bool fromTown = true, System.Action townStart = null)
        {
            // From the town, the saved town's entrance fills LocalMode's actor, weapon and level.
            if (fromTown)
            {
                TownTests.Restart(15);
                if (townStart != null) townStart();
                else Entrance();
            }
            else
            {
                // The NGUI menu's path: config loaded and an empty PlayerInfo, nothing carried
                // from the town.
                ConfigTests.LoadConfig(false);
                LocalMode.Instance.playerInfo = new LocalMode.PlayerInfo();
            }

            var sys = new GameObject("GameSystem");
            // The level's singletons are wired while inactive, so each wakes with its references
            // set, all in one activation.
            sys.SetActive(false);
            sys.AddComponent<GameConfig>();
            sys.AddComponent<GameInput>();
            sys.AddComponent<GameData>();
            sys.AddComponent<CharacterCustomizationManager>();
            sys.AddComponent<LevelManager>().mode = LevelManager.LevelMode.StoryMode;
            sys.AddComponent<LevelStateMachine>();
            var pool = sys.AddComponent<GenericObjectPool>();
            // The bullet pool and the particle manager share the one GenericObjectPool.
            sys.AddComponent<BulletObjectPool>().pool = pool;
            var particles = sys.AddComponent<ParticleManager>();
            particles.pool = pool;
            sys.SetActive(true);
            new GameObject("AudioManager").AddComponent<AudioManager>().music = new GameObject("Music").AddComponent<AudioSource>();
            var fx = new GameObject("ScreenEffect");
            // Inactive until effects is set, so ScreenEffectManager wakes with FadeInScreen.
            fx.SetActive(false);
            fx.AddComponent<ScreenEffectManager>().effects = new[] { Child(fx, "FadeInScreen") };
            fx.SetActive(true);
            new GameObject("BattleUI").AddComponent<BattleUIPackage>();

            var player = new GameObject("MainCharacter");
            // The player stays inactive until every script on it and its children is wired; the
            // Player tag is set before any of them wakes.
            player.SetActive(false);
            player.tag = "Player";
            player.AddComponent<CharacterController>();
            player.AddComponent<Rigidbody>();
            var knight = Child(player, "Knight").AddComponent<Knight>();
            knight.attackAnimationSpeedRange = new Vector2(0.5f, 3f);
            knight.comboFadeoutTimeRange = new Vector2(0.1f, 0.3f);
            var boost = Child(player, "BoostController");
            boost.AddComponent<BoxCollider>();
            var bc = boost.AddComponent<BoostController>();
            bc.runContainer = Child(boost, "RunContainer").transform;
            // Five RunFx particle systems under RunContainer for the boost's run effects.
            for (int i = 0; i < 5; i++) Child(bc.runContainer.gameObject, "RunFx" + i).AddComponent<ParticleSystem>();
            // Two shifts split speed at 5: 0–5 with Fx0 and 5–10 with no fx; initialSpeed 4 starts
            // in the first.
            bc.shifts = new[] { new BoostController.ShiftData { speedRange = new Vector2(0, 5), fx = Particles(boost, "Fx0") }, new BoostController.ShiftData { speedRange = new Vector2(5, 10) } };
            bc.initialSpeed = 4;
            Child(player, "Countdown").AddComponent<CountdownController>();
            Child(player, "SkillController").AddComponent<SkillController>().configs = new[] { new SkillController.SkillConfig { name = "XiaoQingSkill", statusName = "SkillStatus" } };
            var cc = Child(player, "Customization").AddComponent<CustomizationController>();
            var counter = Child(player, "Counter");
            counter.AddComponent<BoxCollider>();
            var counterTime = Child(player, "CounterTime");
            counterTime.AddComponent<SphereCollider>();
            var mc = player.AddComponent<MainCharacter>();
            mc.knight = knight;
            mc.rootAnimator = Child(player, "Root").AddComponent<Animator>();
            mc.counterTimeController = Child(counterTime, "SlowMotion").AddComponent<SlowMotionController>();
            mc.itemEffectController = Child(player, "ItemEffects").AddComponent<ItemEffectController>();
            mc.blockNodeController = Child(player, "BlockNode").AddComponent<NodeController>();
            var pet = Child(player, "Pet");
            // Inactive while its node fields are set through reflection, so PetController wakes
            // with all five.
            pet.SetActive(false);
            mc.petController = pet.AddComponent<PetController>();
            foreach (string n in new[] { "defaultNode", "jumpNode", "boostNode", "hurtNode", "petNode" })
                typeof(PetController).GetField(n).SetValue(mc.petController, Child(pet, n).transform);
            pet.SetActive(true);
            // Jump speed falls from 1 to 0 over one second, times jumpSpeedScale 10: 10 at
            // takeoff, 5 at 0.5 s.
            mc.jumpData.jumpSpeedCurve = new AnimationCurve { keys = new[] { new Keyframe { time = 0, value = 1 }, new Keyframe { time = 1, value = 0 } } };
            mc.jumpData.jumpSpeedScale = 10;
            mc.jumpData.boltAttackBox = Child(player, "BoltAttackBox").AddComponent<AttackBox>();
            mc.dashData.attackBox = Child(player, "DashAttackBox").AddComponent<ContinuousAttack>();
            mc.invincibleStatusData.attackBox = Child(player, "InvincibleAttackBox").AddComponent<AttackBox>();
            mc.customizationController = cc;
            mc.enableMove = true;
            cc.mainCharacter = mc;
            cc.knight = knight;
            cc.knightMount = Child(player, "KnightMount").transform;
            cc.horseMount = Child(player, "HorseMount").transform;
            cc.fxMount = Child(player, "FxMount").transform;
            knight.mainCharacter = mc;
            knight.counterController = counter.AddComponent<CounterController>();
            knight.counterController.mainCharacter = mc;
            bc.mainCharacter = mc;
            player.SetActive(true);
            // One frame so every Awake and Start has run before the caller takes over.
            Loop.Frame(0.05f);
            return mc;
        }

        // Reaching the goal zone wins the level the entrance played: the settlement's win panel shows the score and gold,
        // the gold is saved and the level is saved complete; OK then turns to the luck draw, and the next entrance moves on.
        [Fact]
        public void GoalZoneWinsTheLevel()
        {
            MainCharacter mc = Level();
            // Gold set to 100 after Level, so the saved gold after the win is 100 plus what the
            // panel shows.
            SaveDataManager.Instance.Save(100, "Gold");
            GameObject level = Settlement();
            // 30 coins collected; the panel's gold may add to them, so it is checked as at least
            // 30.
            GameData.GetInstance().UpdateCoinScore(30, CollectableItem.ItemType.Coin_Gold);

            GoalZone(mc);
            // One second for the win to reach the settlement.
            Seconds(1);

            Assert.True(level.activeInHierarchy);
            Assert.Equal("icon_shengli", level.transform.Find("Bg").GetComponent<UISprite>().spriteName);
            int gold = int.Parse(level.transform.Find("GoldValue").GetComponent<UILabel>().text);
            Assert.True(gold >= 30);
            Assert.Equal(100 + gold, SaveDataManager.Instance.Get<int>("Gold"));
            // Level 10001 is the one the first Entrance played.
            Assert.Equal(SaveDataManager.LevelType.Complete, SaveDataManager.Instance.GetLevelData(10001).type);

            UICamera.Click(level.transform.Find("OkLevelButton").gameObject);
            // OK hides the panel and the luck draw takes its place.
            Assert.False(level.activeSelf);
            Assert.True(SettlementController.Instance.luckDraw.gameObject.activeSelf);

            TownTests.Town();   // back in the town, the entrance plays the next level
            Entrance();
            // With 10001 complete, the entrance hands on 10002.
            Assert.Equal(10002u, LocalMode.Instance.playerInfo.LevelID);
        }

        // The town's endless run (a save past three levels: Endless, then BattleReady's Start) ends at its goal zone in the
        // endless result (the run's gold), not in the story level's panel.
        [Fact]
        public void EndlessRunsGoalZoneShowsTheEndlessResult()
        {
            MainCharacter mc = Level(townStart: () =>
            {
                // Level 10003 saved Complete puts the save past three levels.
                SaveDataManager.Instance.SaveLevelData(new SaveDataManager.LevelData(10003, SaveDataManager.LevelType.Complete, 3));
                SaveDataManager.Instance.Save(9, "Energy");
                TownTests.Town();
                Entrance("Endless", "Start");
                Seconds(1);   // the loading scene
            });
            GameObject level = Settlement();
            GameData.GetInstance().UpdateCoinScore(30, CollectableItem.ItemType.Coin_Gold);
            GoalZone(mc);
            Seconds(1);

            // The story panel stays hidden; the result shows on its sibling Endless.
            Assert.False(level.activeSelf);
            Transform endless = level.transform.parent.Find("Endless");
            Assert.True(endless.gameObject.activeSelf);
            Assert.True(int.Parse(endless.Find("GoldValue").GetComponent<UILabel>().text) >= 30);
        }

        // The props bought before the level go into the battle bag: the passive ones show as icons, the active ones are
        // used when the battle starts (one of each is taken from the bag), and tapping an icon uses it on the player.
        [Fact]
        public void BattleBagShowsTheBoughtPropsAndATapUsesOne()
        {
            MainCharacter mc = Level();
            // The bag is cleared first so only the three rows below are in it.
            SaveDataManager.Instance.DeleteKey("Bag");
            SaveDataManager.Instance.SaveBagData(new SaveDataManager.BagData(201, 2));   // 磁铁
            SaveDataManager.Instance.SaveBagData(new SaveDataManager.BagData(204, 1));   // AttackAddProp
            SaveDataManager.Instance.SaveBagData(new SaveDataManager.BagData(208, 1));   // 能量: used at the start
            // GameStartContoller is the battle's start that uses the active props.
            new GameObject("BattleStart").AddComponent<GameStartContoller>();
            var bag = new GameObject("PropBag");
            bag.SetActive(false);
            bag.AddComponent<UIGrid>();
            var icon = Child(bag, "Prop");
            // The row template stays inactive; the bag makes one row per prop, named after its ID.
            icon.SetActive(false);
            icon.AddComponent<BoxCollider>();
            Child(icon, "Icon").AddComponent<UISprite>();
            bag.AddComponent<PropItemForBattleBag>();
            // Activated after the template exists, so PropItemForBattleBag finds it when it wakes.
            bag.SetActive(true);
            Loop.Frame(0.05f);

            Assert.NotNull(bag.transform.Find("201"));
            Assert.Equal("item_204", bag.transform.Find("204/Icon").GetComponent<UISprite>().spriteName);
            // One of each is taken: 201 goes from 2 to 1, and 204, which had 1, is gone.
            Assert.Equal(1, SaveDataManager.Instance.GetBagData(201).Count);
            Assert.Null(SaveDataManager.Instance.GetBagData(204));
            // A second frame for the start to use the energy prop, 208, which then leaves the bag.
            Loop.Frame(0.05f);
            Assert.True(mc.BoostController.IsEnergyFull);   // the battle's start used the energy prop
            Assert.Null(bag.transform.Find("208"));

            UICamera.Click(bag.transform.Find("201").gameObject);
            Loop.Frame(0.05f);
            Assert.NotNull(mc.itemEffectController.transform.Find("MagnetItemEffect(Clone)"));
            // Read before the tap so the check is relative: 1.5 times this value.
            float attack = GameConfig.GetInstance().WeaponAttack;
            UICamera.Click(bag.transform.Find("204").gameObject);
            Loop.Frame(0.05f);
            Assert.Equal(attack * 1.5f, GameConfig.GetInstance().WeaponAttack, 3);   // AttackAddProp: +50% for its time
        }

        // The player dies of an enemy's hit: the game-over menu offers the revive package (BattleRevive); buying it with
        // too few 元宝 revives nobody, and Back ends the level on the lose screen.
        [Fact]
        public void DeathOffersTheReviveAndBackShowsTheLoseScreen()
        {
            MainCharacter mc = Level();
            // No 元宝, so buying the revive fails.
            SaveDataManager.Instance.Save(0, "Diamond");
            GameObject revive = Death(mc);
            Assert.Equal("yuanbao", revive.transform.Find("ReviveIcon").GetComponent<UISprite>().spriteName);

            UICamera.Click(revive.transform.Find("ReviveButton").gameObject);
            Seconds(1);
            Assert.Contains("元宝不足", Object.FindObjectOfType<AllDialog>().transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
            // The failed purchase leaves the player waiting for the revive.
            Assert.Equal("WaitReviveState", mc.CurrentStateName);
            // The dialog is closed so the Back click reaches the offer.
            UIManager.Instance.Close();

            UICamera.Click(revive.transform.Find("Back").gameObject);
            Seconds(1);
            Assert.False(revive.activeSelf);
            Assert.True(WinLevelController.Instance.gameObject.activeInHierarchy);
            Assert.Equal("icon_shibai", WinLevelController.Instance.transform.Find("Bg").GetComponent<UISprite>().spriteName);
        }

        // A revive bought with 元宝 takes its price and revives the player, who plays on with the offer closed.
        [Fact]
        public void BoughtReviveRevivesThePlayer()
        {
            MainCharacter mc = Level();
            // 50 元宝; the revive's price of 10 leaves 40.
            SaveDataManager.Instance.Save(50, "Diamond");
            GameObject revive = Death(mc);

            UICamera.Click(revive.transform.Find("ReviveButton").gameObject);
            Loop.Frame(0.05f);
            Assert.StartsWith("DashState", mc.CurrentStateName);   // the revive's dash, then the run goes on
            Assert.False(revive.activeInHierarchy);
            // Two seconds let the dash end and the run resume in MoveState.
            Seconds(2);
            Assert.Equal("MoveState", mc.CurrentStateName);
            Assert.Equal(40, SaveDataManager.Instance.Get<int>("Diamond"));
        }

        // The level's game-over menu with its revive offer, the battle info and bag, and the settlement, as the scene holds
        // them; then an enemy's hit kills the player, who waits for the revive the offer shows.
        static GameObject Death(MainCharacter mc)
        {
            // A short 0.5 s death motion with flat curves, so the death plays out within
            // Seconds(3).
            mc.deadMotion = new MainCharacter.MotionData { duration = 0.5f, xSpeed = new AnimationCurve(), ySpeed = new AnimationCurve() };
            mc.dashController = mc.gameObject.AddComponent<DashController>();
            mc.dashController.safePoints = new Transform[0];
            // The dash collider sits on the dash attack box's object.
            mc.dashData.dashCollider = mc.dashData.attackBox.gameObject.AddComponent<BoxCollider>();
            mc.pegasusAnimator = Child(mc.gameObject, "Pegasus").AddComponent<Animator>();
            mc.deadDashCameraMotion = Child(mc.gameObject, "DeadDashCameraMotion").AddComponent<CameraMotion>();
            mc.dashData.reviveDashDistance = 10;
            mc.dashData.cloudPrefab = new GameObject("Cloud");
            mc.dashData.explosionPrefab = new GameObject("DashExplosion");
            new GameObject("ItemEffectManager").AddComponent<ItemEffectManager>();
            var cam = new GameObject("Main Camera");
            // Inactive until its effects are set, so CameraController wakes with all four.
            cam.SetActive(false);
            cam.AddComponent<Camera>();
            var camera = cam.AddComponent<CameraController>();
            camera.stillCameraEffect = cam.AddComponent<StillCameraEffect>();
            camera.trackCameraEffect = cam.AddComponent<TrackCameraEffect>();
            camera.motionCameraEffect = cam.AddComponent<MotionCameraEffect>();
            camera.cameraShake = cam.AddComponent<CameraShake>();
            cam.SetActive(true);
            // A canvas for the UIManager views, such as the dialog shown when 元宝 run short.
            new GameObject("Canvas").AddComponent<Canvas>();
            Settlement();
            new GameObject("BattleInfo").AddComponent<GameStartContoller>().infoGUI = Child(new GameObject("InfoGUI"), "x").AddComponent<InfoGUI>();
            GameStartContoller.Instance.infoGUI.maskAll = new GameObject("MaskAll");
            var bag = new GameObject("PropBag");
            bag.AddComponent<UIGrid>();
            bag.AddComponent<PropItemForBattleBag>();

            var menus = new GameObject("Menus");
            // Built inactive so the offer and its children exist before MenuController and
            // BattleRevive wake.
            menus.SetActive(false);
            var over = Child(menus, "GameOverMenu");
            over.SetActive(false);
            var revive = Child(over, "Revive");
            revive.SetActive(false);
            Child(revive, "ReviveIcon").AddComponent<UISprite>();
            Child(revive, "RevivePrice").AddComponent<UILabel>();
            var rewards = Child(revive, "Grid");
            for (int i = 0; i < 3; i++) Child(Child(rewards, "Item" + i), "Count").AddComponent<UILabel>().transform.parent.gameObject.AddComponent<UISprite>();
            Child(revive, "Revive_Icon").AddComponent<UISprite>();
            Child(revive, "ReviveButton").AddComponent<BoxCollider>();
            Child(revive, "Back").AddComponent<BoxCollider>();
            var offer = revive.AddComponent<BattleRevive>();
            // The offer picks its price icon from this list; a 元宝 price shows yuanbao.
            offer.priceIcon = new System.Collections.Generic.List<Sprite> { new Sprite { name = "gold" }, new Sprite { name = "yuanbao" }, new Sprite { name = "rmb" } };
            offer.itemIcon = new System.Collections.Generic.List<Sprite>();
            var gom = over.AddComponent<GameOverMenu>();
            gom.gameOverMenu = revive;
            gom.tipsWindow = Child(over, "Tips");
            gom.gameOverContent = new GameOverMenu.GameOverContent { reviveButton = Child(over, "ReviveButton").AddComponent<UIButton>(), costLabel = Child(over, "Cost").AddComponent<UILabel>(), reviveIcon = Child(over, "ReviveIcon").AddComponent<UISprite>() };
            var controller = menus.AddComponent<MenuController>();
            controller.menus = new[] { over };
            controller.panels = new GameObject[0];
            menus.SetActive(true);

            var spear = new GameObject("Spear");
            spear.AddComponent<BoxCollider>().isTrigger = true;
            // A hit large enough to kill in one blow.
            spear.AddComponent<EnemyWeapon>().damagePoint = 10000;
            // Sent directly, so the hit lands without waiting for physics to find the overlap.
            spear.SendMessage("OnTriggerEnter", mc.GetComponent<Collider>());
            // Three seconds cover the 0.5 s death motion and the offer's opening.
            Seconds(3);
            Assert.Equal("WaitReviveState", mc.CurrentStateName);
            Assert.True(revive.activeInHierarchy);
            return revive;
        }

        // The level's settlement as its scene holds it: the win/lose panel "Level" (WinLevelController and the children
        // it finds), the endless panel (EndlessWinController and its children) and the luck draw's place.
        static GameObject Settlement()
        {
            var root = new GameObject("Settlement");
            // Built inactive so WinLevelController, EndlessWinController and SettlementController
            // find every child when the root activates.
            root.SetActive(false);
            var level = Child(root, "Level");
            level.SetActive(false);
            var stars = Child(level, "StarContainer");
            // Three stars, each with an inactive particle effect.
            for (int i = 0; i < 3; i++)
            {
                var star = Child(stars, "Star" + i);
                star.AddComponent<UISprite>();
                Particles(star, "Fx").SetActive(false);
            }
            var grid = Child(level, "GridDesc");
            for (int i = 0; i < 3; i++) Child(grid, "Desc" + i).AddComponent<UILabel>();
            Child(level, "Bg").AddComponent<UISprite>();
            foreach (string n in new[] { "ScoreValue", "ScoreValueAdd", "GoldValue", "GoldValueAdd" }) Child(level, n).AddComponent<UILabel>();
            Child(level, "OkLevelButton").AddComponent<BoxCollider>();
            foreach (string n in new[] { "LeftPK", "RightPK" })
                PackageView(Child(level, n), "Package");
            level.AddComponent<WinLevelController>().effect = Child(level, "Effect");
            var endless = Child(root, "Endless");
            endless.SetActive(false);
            foreach (string n in new[] { "ScoreValue", "ScoreValueAdd", "GoldValue", "GoldValueAdd", "Ok" }) Child(endless, n).AddComponent<UILabel>();
            endless.AddComponent<EndlessWinController>().effect = Child(endless, "Effect");
            // The luck draw's place stays inactive until OK turns to it.
            Child(root, "LuckDraw").SetActive(false);
            root.AddComponent<SettlementController>();
            root.SetActive(true);
            return level;
        }

        // A package offer as the settlement and the luck draw hold it (PackageItemBuyToNGUI and the children it finds).
        static void PackageView(GameObject parent, string name)
        {
            var pk = Child(parent, name);
            // Inactive until its children exist, so PackageItemBuyToNGUI finds them.
            pk.SetActive(false);
            Child(pk, "Name").AddComponent<UILabel>();
            var rewards = Child(pk, "Grid");
            foreach (string row in new[] { "GridOne", "GridTwo" })
            {
                var rowGo = Child(rewards, row);
                rowGo.AddComponent<UIGrid>();
                var item = Child(rowGo, "Item");
                Child(item, "Text").AddComponent<UILabel>();
                Child(item, "Icon").AddComponent<UISprite>();
            }
            Child(pk, "Buy");
            Child(pk, "Label_Price").AddComponent<UILabel>();
            pk.AddComponent<PackageItemBuyToNGUI>();
            pk.SetActive(true);
        }

        // The luck draw after a won level deals eight cards from the LuckDraw rows by their rates (in the tutorial level
        // without the 元宝 row); the card the player turns gives the row most likely to be got, saved with the role; Close goes back to the town.
        [Fact]
        public void LuckDrawDealsEightRowsAndTheTurnedCardGivesTheLikeliestRow()
        {
            Level();
            var draw = new GameObject("LuckDraw");
            // Built inactive; LuckDrawController wakes on SetActive(true) with every child in
            // place.
            draw.SetActive(false);
            var grid = Child(draw, "Grid");
            grid.AddComponent<UIGrid>();
            var card = Child(grid, "Card");
            card.AddComponent<BoxCollider>();
            var front = Child(card, "Front");
            Child(front, "Name").AddComponent<UILabel>();
            Child(front, "Count").AddComponent<UILabel>();
            Child(front, "Icon").AddComponent<UISprite>();
            Particles(Child(card, "Effect"), "Fx");
            Child(card, "BuySuccess").SetActive(false);
            card.AddComponent<LuckDrawItem>();
            foreach (string n in new[] { "Close", "Close1", "Mask" }) Child(draw, n);
            Child(draw, "Price").AddComponent<UILabel>();
            Child(draw, "ConsumeType").AddComponent<UILabel>();
            var button = Child(draw, "Button");
            button.AddComponent<BoxCollider>();
            button.AddComponent<UISprite>();
            Child(button, "Label").AddComponent<UISprite>();
            var money = Child(draw, "MoneyBuyNGUI");
            Child(money, "Buy");
            foreach (string n in new[] { "ItemCount", "Title", "Price" }) Child(money, n).AddComponent<UILabel>();
            money.AddComponent<MoneyBuyDialogToNGUI>();
            PackageView(draw, "PackageNGUI");
            draw.AddComponent<LuckDrawController>();
            // Guide ID 1 makes this the tutorial level's draw, without the 元宝 row.
            LocalMode.Instance.NewGuideID = 1;
            // Read before the draw so the reward is checked as a difference.
            int gold = SaveDataManager.Instance.Get<int>("Gold");
            draw.SetActive(true);
            // Five seconds for the deal to finish.
            Seconds(5);

            var dealt = new System.Collections.Generic.List<string>();
            foreach (Transform t in grid.transform) dealt.Add(t.name);
            Assert.Equal(8, dealt.Count);
            Assert.DoesNotContain("3", dealt);   // row 3 gives 元宝 (103), kept out of the tutorial's draw
            // Index 5 is arbitrary; whichever card is turned gives row 2.
            UICamera.Click(grid.transform.GetChild(5).gameObject);
            Seconds(3);
            Assert.Equal(2u, LuckDrawController.Instance.currentDef.ID);   // GetRate 0.3, the likeliest
            Assert.Equal(gold + 500, SaveDataManager.Instance.Get<int>("Gold"));   // row 2: 500 铜钱
            UICamera.Click(draw.transform.Find("Close").gameObject);
            Seconds(1);
            // Close goes through LoaderScene, whose LoadingController is set to load MainUI.
            Assert.Equal("LoaderScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal("MainUI", BaseSingletonClass<LoadingController>.Instance.sceneName);
        }

        static void Entrance(string mode = "LevelIn", string start = "Entrance")
        {
            // The mode button, then its start button, each given one frame to open what comes
            // next.
            foreach (string b in new[] { mode, start })
            {
                UnityEngine.EventSystems.EventSystem.Click(GameObject.Find(b));
                Loop.Frame(0.05f);
            }
        }

        // The level's goal zone (TaskGoalZone with its trigger), where the player stands.
        internal static void GoalZone(MainCharacter mc)
        {
            var goal = new GameObject("GoalZone");
            // At the player's position, so the trigger overlaps the player at once.
            goal.transform.position = mc.transform.position;
            goal.AddComponent<BoxCollider>().isTrigger = true;
            goal.AddComponent<TaskGoalZone>();
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            // worldPositionStays false keeps the child's local transform at identity under its
            // parent.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static GameObject Particles(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.AddComponent<ParticleSystem>();
            return go;
        }

        internal static void Seconds(float s)
        {
            // 0.05 s frames: Seconds(1) is about 20 frames, and the float sum can add one more.
            for (float t = 0; t < s; t += 0.05f) Loop.Frame(0.05f);
        }

        // The player dressed from the town's choice runs forward; Attack starts the knight's combo, Jump lifts it into
        // the jump, the props the prop system offers apply their effects for their time, Shoot waits for the energy and Boost spends it.
        [Fact]
        public void PlayerRunsAttacksJumpsAndUsesProps()
        {
            MainCharacter mc = Level();
            Assert.Equal("1005", mc.customizationController.knightPrefabName);
            Assert.Equal("10051", mc.customizationController.weaponPrefabName);
            // x grows as the player runs forward.
            float x0 = mc.transform.position.x;
            Seconds(1);
            Assert.Equal("MoveState", mc.CurrentStateName);
            Assert.True(mc.transform.position.x > x0);

            // Two frames: one to take the key, one for the knight's state to change.
            GameInput.GetInstance().OnAttackKeyPressed();
            Loop.Frame(0.05f);
            Loop.Frame(0.05f);
            Assert.StartsWith("AttackState", mc.knight.CurrentStateName);

            GameInput.GetInstance().OnJumpKeyPressed();
            // Three frames for the jump to leave the ground state.
            for (int i = 0; i < 3; i++) Loop.Frame(0.05f);
            Assert.Equal("JumpState", mc.CurrentStateName);

            // Its effect shows the next frame and is gone by 9 s.
            PropSystem.Instance.NormalItem("Shield");
            Loop.Frame(0.05f);
            Assert.NotNull(Object.FindObjectOfType<ShieldItemEffect>());
            PropSystem.Instance.Alchemy();
            // Alchemy's coins may already be picked up, so either a coin left or a counted coin
            // passes.
            Seconds(2);
            Assert.True(GameObject.Find("Coin(Clone)") != null || GameData.GetInstance().CoinNumber > 0);
            Seconds(7);
            Assert.Null(Object.FindObjectOfType<ShieldItemEffect>());

            // the energy restores over time; at the shoot's cost, Shoot fires a bullet (the GunShoot clip's event) and the knight
            // is idle again when the clip ends
            GameInput.GetInstance().OnShootKeyPressed();
            Loop.Frame(0.05f);
            Loop.Frame(0.05f);
            // The energy is still short here, so Shoot leaves the knight idle.
            Assert.Equal("IdleState", mc.knight.CurrentStateName);
            // Ten seconds restore the shoot's cost.
            Seconds(10);
            GameInput.GetInstance().OnShootKeyPressed();
            Loop.Frame(0.05f);
            Loop.Frame(0.05f);
            Assert.Equal("FireState", mc.knight.CurrentStateName);
            Seconds(1);
            Assert.Equal("IdleState", mc.knight.CurrentStateName);
            Assert.NotNull(Object.FindObjectOfType<BulletEx>());

            // Boost, once the energy is ready, charges and takes its cost from the bar
            for (int i = 0; i < 30 && !mc.BoostController.IsEnergyReadyForBoost; i++) Seconds(1);
            // Read just before Boost, so the drop is measured from here.
            float energy = mc.BoostController.EnergyPercentage;
            GameInput.GetInstance().OnBoostKeyPressed();
            for (int i = 0; i < 3; i++) Loop.Frame(0.05f);
            Assert.Equal("ChargeState", mc.BoostController.CurrentStateName);
            // Up to 5 s for the charge to end before the bar is read.
            for (int i = 0; i < 100 && mc.BoostController.CurrentStateName == "ChargeState"; i++) Loop.Frame(0.05f);
            Assert.True(mc.BoostController.EnergyPercentage < energy);
        }

        // A Soldier at the player's side takes the dressed player's weapon hits during its combo (the attack clip's event
        // turns the weapon collider on through the knight model's EventRedirector) until it dies; the kill is counted.
        [Fact]
        public void SoldierFallsToThePlayersWeapon()
        {
            MainCharacter mc = Level();
            var go = new GameObject("Soldier");
            go.SetActive(false);
            // The soldier stands at the weapon's position so the swing reaches it.
            go.transform.position = mc.customizationController.CurrentWeaponCustomization.weapon.transform.position;
            go.AddComponent<Rigidbody>();
            go.AddComponent<BoxCollider>();
            go.AddComponent<CharacterController>();
            // 30 base HP, so it takes hits over the combo before it dies.
            go.AddComponent<EnemyEquipment>().baseHp = 30;
            var soldier = go.AddComponent<Soldier>();
            soldier.enemyID = BaseEnemy.EnemyID.Soldier;
            soldier.animator = Child(go, "Model").AddComponent<Animator>();
            soldier.animatorStateController = soldier.animator.gameObject.AddComponent<AnimatorStateController>();
            soldier.weapon = Child(go, "Spear").AddComponent<EnemyWeapon>();
            soldier.weapon.gameObject.AddComponent<BoxCollider>();
            soldier.normalWrecks = new[] { new GameObject("Wreck") };
            go.SetActive(true);
            Loop.Frame(0.05f);
            Assert.False(soldier.IsDead);

            // Up to 30 swings of about 0.6 s each; the weapon is moved back onto the soldier
            // before each one.
            for (int i = 0; i < 30 && !soldier.IsDead; i++)
            {
                mc.customizationController.CurrentWeaponCustomization.weapon.transform.position = go.transform.position;
                GameInput.GetInstance().OnAttackKeyPressed();
                Seconds(0.6f);
            }
            // If the soldier lives, the message reports its HP and the knight's state.
            Assert.True(soldier.IsDead, "hp " + soldier.HP + " knight " + mc.knight.CurrentStateName);
            Assert.Equal(1, GameData.GetInstance().EnemyKillStatistic[BaseEnemy.EnemyID.Soldier].count);
        }
    }
}
