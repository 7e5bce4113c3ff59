using System;
using System.Threading;
using UnityEngine;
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
    }
}
