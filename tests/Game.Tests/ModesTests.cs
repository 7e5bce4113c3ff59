using System;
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
    
        // A PVP game's end: PVPEndGameREQ sends the player's result; a finished run that beat the opponent's score calls the
        // success handler with the opponent's row, one that did not the failure handler.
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

                pvp.groundDone = new PVPManager.GroundDone { isFinish = true, score = 900, fightCapacity = 500 };
                pvp.PVPEndGameREQ();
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
    }
}
