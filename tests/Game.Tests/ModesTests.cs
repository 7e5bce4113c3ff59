using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ModesTests
    {
        static void DataManagerWith(GameServer server)
        {
            var go = new GameObject("DataManager");
            go.AddComponent<DataStatistics>();
            go.AddComponent<DataManager>();
            NetworkManager.Instance.Connect(Configuration.Instance.DirServer_IP_QQ, server.Port);
        }

        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Thread.Sleep(10);
                Loop.Frame(0.02f);
            }
        }

        static RoleAvatarView Avatar(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            var view = go.AddComponent<RoleAvatarView>();
            view.avatar = new GameObject("Avatar").AddComponent<UITexture>();
            view.defaultAvatar = new GameObject("Default").AddComponent<UISprite>();
            return view;
        }

        // The PVP search menu's view: both players and the ground's award.
        static PVPSearchController Search(GameObject go)
        {
            var search = go.AddComponent<PVPSearchController>();
            search.searchPlayer = new PVPSearchController.PlayerItem
            {
                selfAvater = Avatar(go, "Self"), otherAvater = Avatar(go, "Other"),
                selfName = new GameObject("SelfName").AddComponent<UILabel>(),
                otherName = new GameObject("OtherName").AddComponent<UILabel>(),
                gold = new GameObject("Gold").AddComponent<UISprite>(),
                diamond = new GameObject("Diamond").AddComponent<UISprite>(),
                number = new GameObject("Number").AddComponent<UILabel>(),
            };
            return search;
        }

        static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.SetActive(active);
            return go;
        }

        // The PVP search sends PVPStartMatchREQ for the chosen ground through the client; the server stand-in's match
        // names an opponent, which the search shows beside the player.
        [Fact]
        public void PvpSearchShowsTheMatchedOpponent()
        {
            Loop.Reset();
            var server = new GameServer();
            try
            {
                DataManagerWith(server);
                PVPManager pvp = PlayerCharacters.Instance.pvpManager;
                pvp.startGroundData = new PVPManager.StartGroundItem { id = 2, awardGold = 300 };

                var go = new GameObject("PVPSearch");
                go.SetActive(false);
                var search = Search(go);
                go.SetActive(true);
                Loop.Frame(0.02f);
                Assert.Equal("300", search.searchPlayer.number.text);

                Until(() => search.searchPlayer.otherName.text == "Rival2");
                Assert.Equal("Rival2", search.searchPlayer.otherName.text);
            }
            finally
            {
                NetworkManager.Instance.CloseSocket();
                NetworkManager.Instance.sendPkg = new PKGMETA.CSPkg();   // the next test's server sees none of these requests
                server.Stop();
            }
        }
    
        // A PVP game's end: PVPEndGameREQ sends the player's result with the time since the match began (here over a minute);
        // a finished run that beat the opponent's score calls the success handler with the opponent's row, one that did not
        // the failure handler.
        [Fact]
        public void PvpEndGameAnswerCallsTheWinOrLoseHandler()
        {
            Loop.Reset();
            var server = new GameServer();
            try
            {
                DataManagerWith(server);
                PVPManager pvp = PlayerCharacters.Instance.pvpManager;
                pvp.startGroundData = new PVPManager.StartGroundItem { id = 1 };
                string result = null;
                pvp.PVPChallengeSuccess += data => result = "win " + TdrHelper.ConvertTDRString(data.astPlayers[1].szAccName);
                pvp.PVPChallengeFail += data => result = "lose " + data.astPlayers[1].dwScore;
                pvp.PVPStartMatchSuccess += (name, pic) => result = "matched " + name;
                pvp.PVPStartMatchREQ();
                Until(() => result != null);
                result = null;
                Loop.Frame(75f);

                pvp.groundDone = new PVPManager.GroundDone { isFinish = true, score = 900, fightCapacity = 500 };
                pvp.PVPEndGameREQ();
                Assert.InRange(NetworkManager.Instance.sendPkg.stBody.stPvpEndGameReq.stResult.dwUsedTime, 75u, 76u);
                Until(() => result != null);
                Assert.Equal("win Rival1", result);

                result = null;
                pvp.groundDone = new PVPManager.GroundDone { isFinish = false, score = 900, fightCapacity = 500 };
                pvp.PVPEndGameREQ();
                Until(() => result != null);
                Assert.Equal("lose 500", result);
            }
            finally
            {
                NetworkManager.Instance.CloseSocket();
                NetworkManager.Instance.sendPkg = new PKGMETA.CSPkg();
                server.Stop();
            }
        }

        static void Tap(GameObject go)
        {
            EventSystem.Click(go);
            for (int i = 0; i < 3; i++) Loop.Frame(0.02f);
        }

        // A saved game's town: LevelIn opens LevelMode, whose Entrance hands the town's actor on and loads the story level
        // through the loading scene.
        [Fact]
        public void StoryLevelStartsFromTheTownsLevelMode()
        {
            PlayerPrefs.DeleteAll();
            TownTests.Town();
            PlayerPrefs.SetInt("NewGuide", 15);
            Transform canvas = TownTests.Town().transform;
            Tap(canvas.Find("MainTown/Buttons/LevelIn").gameObject);
            Tap(canvas.Find("LevelMode/Entrance").gameObject);
            Assert.Equal("LoaderScene", SceneManager.GetActiveScene().name);
            Assert.Equal("Storylevel02-08", BaseSingletonClass<LoadingController>.Instance.sceneName);
            Assert.Equal(LevelType.LevelIn, LocalMode.Instance.Level);
            Assert.Equal(1005, (int)LocalMode.Instance.playerInfo.Actor);
        }

        // A save past level EndlessUnlock: the town's Endless opens BattleReady with the props of the Shop rows from 70001;
        // Start without the energy EndlessConsume asks offers energy for diamonds; with it, takes it and loads an endless level.
        [Fact]
        public void EndlessStartTakesTheEnergyAndLoadsAnEndlessLevel()
        {
            PlayerPrefs.DeleteAll();
            TownTests.Town();
            PlayerPrefs.SetInt("NewGuide", 15);
            SaveDataManager.Instance.SaveLevelData(new SaveDataManager.LevelData(10003, SaveDataManager.LevelType.Complete, 3));
            Transform canvas = TownTests.Town().transform;
            Tap(canvas.Find("MainTown/Buttons/Endless").gameObject);
            Transform ready = canvas.Find("BattleReady");
            Assert.Equal("磁铁", ready.Find("Grid/Prop0/Name").GetComponent<Text>().text);

            SaveDataManager.Instance.Save(4, "Energy");
            Tap(ready.Find("Start").gameObject);
            Assert.Equal("Dialog", UIManager.Instance.CurrentUIName);
            UIManager.Instance.Close();

            SaveDataManager.Instance.Save(9, "Energy");
            Tap(ready.Find("Start").gameObject);
            Assert.Equal(4, SaveDataManager.Instance.Get<int>("Energy"));
            for (int i = 0; i < 60; i++) Loop.Frame(0.02f);
            Assert.Equal("LoaderScene", SceneManager.GetActiveScene().name);
            Assert.Equal(LevelType.Endless, LocalMode.Instance.Level);
        }

        // A test on the role the server stand-in logs in (BagTests.LogIn), closed when done.
        static void WithRole(Action test)
        {
            GameServer server = BagTests.LogIn();
            try
            {
                test();
            }
            finally
            {
                BagTests.Close(server);
            }
        }

        // DataManager's story mode (an internal member of the game's assembly).
        static StoryModeManager StoryManager()
        {
            return (StoryModeManager)typeof(DataManager).GetField("storyModeManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DataManager.GetInstance());
        }

        // The story map's chapters (StoryModeManager, from the ResMap rows): chapter 0 holds its three chests at rising
        // star counts, each naming an item that exists.
        [Fact]
        public void StoryChapterHoldsItsThreeChests()
        {
            BagTests.NewDataManager();
            StoryModeController.ChapterData chapter = StoryManager().ChapterNodeList[0];
            Assert.Equal(new[] { 2, 4, 6 }, chapter.rewardCondition);
            Assert.All(chapter.reward, r => Assert.Equal("IconName1", r.iconName));
        }

        // The knight institute asks its lists under the controller's task types (KnightInstituteController.Start): the
        // server's answers reach the manager, the daily challenges with their condition rows.
        [Fact]
        public void InstituteListsTheServersChallenges()
        {
            WithRole(() =>
            {
                KnightInstituteManager man = DataManager.GetInstance().knightInstituteManager;
                List<int> daily = null;
                bool tutorials = false;
                man.dailyTaskUpdated = ids => daily = ids;
                man.tutorialTaskUpdated = () => tutorials = true;
                man.GetTaskListReq(PKGMETA.TASK_TYPE.TASK_TYPE_DAILY);
                man.GetTaskListReq(PKGMETA.TASK_TYPE.TASK_TYPE_NEWBIE);
                BagTests.Wait(() => daily != null && tutorials);
                Assert.Equal(new[] { 1, 2 }, daily);
                KnightInstituteController.DailyTask[] tasks = man.GetDailyTaskList();
                Assert.Equal(new[] { 1, 2 }, Array.ConvertAll(tasks, t => t.condID));
                Assert.Equal(2, tasks[1].paraList[0]);   // ResChallengeCondInfo 2's value
            });
        }

        // The story map's first level started (StoryModeController.LoadGameLevel: the server's check, then its scene) and
        // won: the goal zone hands the level's gold to the statistics and, after its delay, loads StoryModeStatistic.
        [Fact]
        public void StoryWinLoadsStoryModeStatistic()
        {
            WithRole(() =>
            {
                var root = new GameObject("MenuController");
                root.SetActive(false);
                GameObject main = Child(root, "NGUIMainMenu", false);
                root.AddComponent<MenuController>().menus = new[] { main };
                root.SetActive(true);
                MenuController.GetInstance().EnterMenu(main.name);
                new GameObject("GameConfig").AddComponent<GameConfig>();
                var map = new GameObject("StoryModeMenu");
                map.SetActive(false);
                var story = map.AddComponent<StoryModeController>();
                story.useExternalData = true;
                story.LoadGameLevel(StoryManager().LevelNodeList[0]);
                BagTests.Wait(() => SceneManager.GetActiveScene().name == "LoaderScene");
                MainCharacter mc = LevelTests.Level(fromTown: false);
                GameData.GetInstance().UpdateCoinScore(30, CollectableItem.ItemType.Coin_Gold);
                LevelTests.GoalZone(mc);
                LevelTests.Seconds(1);
                Assert.Equal(30, DataManager.GetInstance().statisticData.coinNumber);
                LevelTests.Seconds(7);
                Assert.Equal("StoryModeStatistic", BaseSingletonClass<LoadingController>.Instance.sceneName);
            });
        }

        // A level started from the menu, with nothing from the town: the player dresses from the role's knight and
        // weapon (CustomizationController's external data), lives on its hero's HP and runs.
        [Fact]
        public void MenuStartedLevelDressesThePlayerFromTheRole()
        {
            WithRole(() =>
            {
                MainCharacter mc = LevelTests.Level(fromTown: false);
                float x = mc.transform.position.x;
                LevelTests.Seconds(2);
                Assert.Equal(1001, (int)LocalMode.Instance.playerInfo.Actor);
                Assert.Equal("10011", mc.customizationController.weaponPrefabName);
                Assert.NotNull(mc.customizationController.CurrentKnightCustomization);
                Assert.True(mc.transform.position.x > x + 1, "x " + mc.transform.position.x);
            });
        }

        // A level started from the NGUI menu, as its scene holds it (LevelTests.Level with the level's MenuController and
        // its InGameMenu), won at its goal zone: after the zone's delay the level ends by its mode.
        static void WinMenuStartedLevel()
        {
            MainCharacter mc = LevelTests.Level(fromTown: false);
            var menus = new GameObject("Menus");
            menus.SetActive(false);
            GameObject ingame = Child(menus, "InGameMenu");
            ingame.AddComponent<InGameMenu>().pauseCountDown = Child(ingame, "PauseCountDown").AddComponent<UILabel>();
            menus.AddComponent<MenuController>().menus = new[] { ingame };
            menus.SetActive(true);
            LevelTests.GoalZone(mc);
            LevelTests.Seconds(9);
        }

        // The server's first daily challenge on the institute's row (the owner its list gives the row), tapped and OK'd in
        // the TipsWindow: the server checks it, the stamina is taken and its level loads; won at the goal zone it loads
        // InstituteStatistic, whose statistic the server answers under the challenge's chapter type, then the reward.
        [Fact]
        public void DailyChallengeWonEndsInInstituteStatisticWithTheServersReward()
        {
            WithRole(() =>
            {
                KnightInstituteManager man = DataManager.GetInstance().knightInstituteManager;
                List<int> daily = null;
                man.dailyTaskUpdated = ids => daily = ids;
                man.GetTaskListReq(PKGMETA.TASK_TYPE.TASK_TYPE_DAILY);
                BagTests.Wait(() => daily != null);
                var menu = new GameObject("KnightInstituteMenu");
                menu.SetActive(false);
                var institute = menu.AddComponent<KnightInstituteController>();
                institute.useExternalData = true;
                var row = Child(menu, "DailyTaskControl").AddComponent<DailyTaskControl>();
                typeof(DailyTaskControl).GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(row, man.GetDailyTaskList()[0]);
                EventManager.RegisterHandler("INIT_TIPSWINDOW", new Action<TipsWindow.TipWindowArgs, int, Action, Action>((args, style, ok, cancel) => ok()));
                institute.ClickDailyTask(row);
                BagTests.Wait(() => menu == null);   // the challenge's level loads
                WinMenuStartedLevel();
                Assert.Equal("InstituteStatistic", BaseSingletonClass<LoadingController>.Instance.sceneName);

                bool rewarded = false;   // InstituteStatisticController's start: the statistic, then the reward
                man.getStatisticReward = () => rewarded = true;
                man.packStatisticData(() => { });
                BagTests.Wait(() => rewarded);
                Assert.True(rewarded);
            });
        }

        // A PVP ground's entry (FightGroundItem) leads to ShopMenu; its start spends the stamina and, coming from the
        // grounds, enters PVPSearchMenu, whose search meets the server's rival and loads the match's level; the match won
        // at its goal zone ends in PVPStatistic with the ground done.
        [Fact]
        public void PvpGroundStartEntersTheSearchAndTheMatchEndsInPvpStatistic()
        {
            WithRole(() =>
            {
                var root = new GameObject("MenuController");
                root.SetActive(false);
                GameObject shop = Child(root, "ShopMenu", false), searchMenu = Child(root, MenuItemEnum.PVPSearchMenu, false);
                PVPSearchController search = Search(searchMenu);
                root.AddComponent<MenuController>().menus = new[] { shop, searchMenu };
                var state = root.AddComponent<MenuStateManager>();
                state.maniBgAndTopStaminaView = Child(root, "TopBar").AddComponent<StaminaItemView>();
                state.maniBgAndTopStaminaView.flyItem = Child(root, "FlyItem", false).AddComponent<StaminaItem>();
                root.SetActive(true);

                var grounds = new GameObject("PVPMenu").AddComponent<PVPMenuControler>();
                var ground = grounds.gameObject.AddComponent<FightGroundItem>();
                ground.owner = grounds;
                ground.EnterGoldGround();
                grounds.gameObject.SetActive(false);
                Assert.Equal("ShopMenu", MenuController.GetInstance().GetCurrentMenu().name);
                state.StartGame();
                BagTests.Wait(() => search.searchPlayer.otherName.text != "");
                Assert.True(searchMenu.activeInHierarchy);
                Assert.Equal("Rival0", search.searchPlayer.otherName.text);

                BagTests.Wait(() => search == null);   // the match's level loads
                WinMenuStartedLevel();
                Assert.Equal("PVPStatistic", BaseSingletonClass<LoadingController>.Instance.sceneName);
                Assert.True(PlayerCharacters.Instance.pvpManager.groundDone.isFinish);
            });
        }
    }
}
