using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using PKGMETA;
using SocialPlatform;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The login scene's DataManager and the game's login, mail, friend and sign classes against the server stand-in.
    public class LoginTests : IDisposable
    {
        /// <summary>
        /// Set by Start and stopped by Dispose; xUnit makes a new class instance per test, so each
        /// test has its own server.
        /// </summary>
        GameServer server;

        /// <summary>
        /// Polls up to 3000 times, each a 1 ms sleep plus one 0.02 s frame, so it gives up after at
        /// least 3 s of real time and 60 s of game time; done() is checked once more at the end, so
        /// a condition met on the last frame still counts.
        /// </summary>
        static bool Wait(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++)
            {
                Thread.Sleep(1);
                Loop.Frame(0.02f);
            }
            return done();
        }

        /// <summary>
        /// Steps a fixed number of frames when there is no condition to wait on, for example
        /// Frames(100) gives at least 200 ms and 2 s of game time for answers to arrive.
        /// </summary>
        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Thread.Sleep(2);
                Loop.Frame(0.02f);
            }
        }

        // The role's bag (PlayerCharacters holds it as an internal member).
        static PlayerBag Bag()
        {
            // If the property is renamed, GetProperty returns null and GetValue throws
            // NullReferenceException, so the test fails at its first bag check.
            return (PlayerBag)typeof(PlayerCharacters).GetProperty("PlayerBag", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PlayerCharacters.Instance);
        }

        // The login scene's DataManager, then the QQ sign-in of TencentLoginMenu through the sign-in stand-in.
        void LogInWithQQ()
        {
            Start(0);
            Configuration.Instance.DirServer_Port_QQ = server.Port;
            new GameObject("TencentLogin").AddComponent<TencentLoginMenu>().AuthenticateQQ();
            // Every QQ-based test depends on this step, because it fails here if LoginLogic never
            // reaches LoginSuccess.
            Assert.True(Wait(() => LoginLogic.Instance.CurrentState == LoginLogic.LoginProcessState.LoginSuccess));
        }

        void Start(int port)
        {
            // Resets Loop before the server and the scene objects below are created for this test.
            Loop.Reset();
            server = new GameServer(port);
            var go = new GameObject("DataManager");
            go.AddComponent<DataStatistics>();
            go.AddComponent<DataManager>();
        }

        public void Dispose()
        {
            Frames(100);   // the answers still on their way are read, so the next test's connection starts clean
            // Order matters: the game's socket is closed before the server stops, and late answers
            // were already read by the frames above.
            NetworkManager.Instance.CloseSocket();
            // Leaves the platform without a login, so the next test's QQ sign-in starts from no
            // identity.
            TencentPlatform.Instance.SignOut();
            server.Stop();
        }

        [Fact]
        public void AccountLoginGetsTheRoleAndGoesOnToTheMenu()
        {
            Start(6298);   // the port LoginLogic.Login dials
            // Makes sure no platform login from an earlier run is present when the account login
            // runs.
            TencentPlatform.Instance.SignOut();
            LoginLogic.Instance.Login(LOGIN_TYPE.REGISTER, "knight01", "secret1", "127.0.0.1");

            Assert.True(Wait(() => LoginLogic.Instance.CurrentState == LoginLogic.LoginProcessState.LoginSuccess));
            Assert.Equal("knight01", PlayerCharacters.Instance.loginID);
            Assert.Equal(GameServer.Gold, Bag().RoleMoney);
            Assert.Equal(GameServer.Diamond, Bag().RoleDiamond);
            Assert.Equal(2, Growth.PlayerBagManager.GetInstance().currentWeapon.seq);
            // A successful login hands MainMenu to LoadingController as the next scene.
            Assert.Equal("MainMenu", BaseSingletonClass<LoadingController>.Instance.sceneName);
        }

        [Fact]
        public void QQSignInLogsInWithThePlatformIdentity()
        {
            LogInWithQQ();
            LoginData signedIn = TencentPlatform.Instance.Client.LoginData;
            Assert.Equal(PlatformType.QQ, signedIn.platform);
            Assert.Equal("DummyID", signedIn.openId);
            Assert.Equal(GameServer.Gold, Bag().RoleMoney);

            // Cleared first, so the wait below passes only on an update that follows this request.
            PlayerCharacters.Instance.friendInfoUpdated = false;
            PlayerCharacters.Instance.SendUpdateRoleInforREQ();   // its answer, the role's share data, asks for the friends again
            Assert.True(Wait(() => PlayerCharacters.Instance.friendInfoUpdated));
        }

        [Fact]
        public void AStoppedServerBringsTheOfflineTip()
        {
            LogInWithQQ();
            var tips = new System.Collections.Generic.List<string>();
            // Records the title of every tip window opened while the handler is registered.
            Action<object> show = a => tips.Add(((TipsWindow.TipWindowArgs)a).title);
            EventManager.RegisterHandler("INIT_TIPSWINDOW", show);
            try
            {
                // The stop happens while the client is still connected; the tip expected is
                // NetworkManager's own text for DisConnectState, and the assert message lists the
                // tips seen if it fails.
                server.Stop();
                string offline = NetworkManager.Instance.networkInfo[NetworkState.DisConnectState];
                Assert.True(Wait(() => tips.Contains(offline)), string.Join(", ", tips));
            }
            finally
            {
                // Removed in finally, so a failed assert does not leave the handler registered for
                // later tests.
                EventManager.RemoveHandler("INIT_TIPSWINDOW", show);
            }
        }

        // The MailMenu panel (MailMenuController, its grid and the MailItem row its inspector names, the row's take button
        // wired to OnClickTake) lists the mail the role got; the take button fetches it: the stamina comes and the row goes.
        [Fact]
        public void MailMenuListsTheMailSentToTheRoleAndItsTakeButtonFetchesIt()
        {
            LogInWithQQ();
            PlayerMail mail = DataManager.GetInstance().mail;
            // Sends a stamina mail under the sender name Percival to the role's own name and uin,
            // so the mail list fetched below holds it.
            mail.SendStaminaREQ("Percival", 42, PlayerCharacters.Instance.RoleName, PlayerCharacters.Instance.RoleullUin);
            Assert.True(Wait(() => mail.mailSendReplyed));
            GameObject panel = new GameObject("MailMenu");
            // Kept inactive while grid and itemPrefab are set; Unity delays Awake on an inactive
            // object until the SetActive(true) below.
            panel.SetActive(false);
            MailMenuController menu = panel.AddComponent<MailMenuController>();
            menu.grid = new GameObject("Grid").AddComponent<UIGrid>();
            menu.grid.transform.SetParent(panel.transform);
            menu.itemPrefab = MailRowPrefab();
            panel.SetActive(true);
            mail.SendGetMailList();

            Assert.True(Wait(() => panel.GetComponentsInChildren<MailItem>().Length == 1));
            MailItem row = panel.GetComponentInChildren<MailItem>();
            // The row shows the sender, the stamina icon and a count of 1, not the 42 passed when
            // sending.
            Assert.Equal(new[] { "Percival", "button_icon_mati", "1" }, new[] { row.senderName.text, row.icon.spriteName, row.itemNum.text });
            int stamina = PlayerCharacters.Instance.stamina.StaminaData;
            // Clicks the Take child named in MailRowPrefab, which calls the row's OnClickTake.
            UICamera.Click(row.transform.Find("Take").gameObject);
            // Both must happen: the mail leaves the model's list and its row leaves the grid.
            Assert.True(Wait(() => mail.friendMails.Count == 0 && panel.GetComponentsInChildren<MailItem>().Length == 0));
            Assert.Equal(stamina + 1, PlayerCharacters.Instance.stamina.StaminaData);
        }

        // The mail row: the sender, the item's icon and count, and the take button (under an inactive root, as a prefab).
        static GameObject MailRowPrefab()
        {
            // The inactive root keeps the template's own components from starting; the menu builds
            // its rows from copies.
            GameObject assets = new GameObject("Assets");
            assets.SetActive(false);
            GameObject row = new GameObject("MailItem");
            row.transform.SetParent(assets.transform);
            MailItem item = row.AddComponent<MailItem>();
            // The sender label and icon sit on the row object itself, while the count is on the
            // child Num.
            item.senderName = row.AddComponent<UILabel>();
            item.icon = row.AddComponent<UISprite>();
            item.itemNum = new GameObject("Num").AddComponent<UILabel>();
            item.itemNum.transform.SetParent(row.transform);
            GameObject take = new GameObject("Take");
            take.transform.SetParent(row.transform);
            take.AddComponent<BoxCollider>();
            // The delegate names OnClickTake by string, so renaming that method breaks the click
            // without a compile error.
            take.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "OnClickTake"));
            return row;
        }

        // The nickname typed is the one the game hands on once the server took it (to the top bar's TopInfoView.SetNickName).
        [Fact]
        public void TheNicknameTakenIsTheOneSent()
        {
            LogInWithQQ();
            string shown = null;
            PlayerCharacters.Instance.nickNameChanged = name => shown = name;   // TopInfoView.SetNickName's place
            GameObject go = new GameObject("NickName");
            go.SetActive(false);
            NickNameController nick = go.AddComponent<NickNameController>();
            nick.NickName = new GameObject("Input").AddComponent<UIInput>();
            nick.nickNameObj = new GameObject("NickNameObj");
            nick.tutorialObj = new GameObject("Tutorial");
            // Starts inactive, so its activation below is the sign that the server accepted the
            // nickname.
            nick.tutorialObj.SetActive(false);
            go.SetActive(true);
            nick.NickName.value = "Lancelot";
            nick.OnClickOK();

            Assert.True(Wait(() => nick.tutorialObj.activeSelf));
            Assert.Equal("Lancelot", shown);
        }

        [Fact]
        public void FriendsAddedByNameAreListed()
        {
            LogInWithQQ();
            PlayerCharacters me = PlayerCharacters.Instance;
            Assert.True(Wait(() => me.Friends.Count == 1));   // the list the login asked for: the role itself
            me.SendAddFriendREQ("Percival");
            Assert.True(Wait(() => me.Friends.Count == 2));
            me.SendAddFriendREQ("Gawain");
            Assert.True(Wait(() => me.Friends.Count == 3));

            me.friendInfoUpdated = false;
            me.SendFriendListREQ();
            Assert.True(Wait(() => me.friendInfoUpdated));
            // Names are trimmed of trailing NUL padding and sorted, so the order of the server's
            // list does not matter; Knight is the role itself.
            Assert.Equal(new[] { "Gawain", "Knight", "Percival" }, me.Friends.Select(f => f.name.TrimEnd('\0')).OrderBy(n => n));
        }

        [Fact]
        public void AddingNoNameIsRefused()
        {
            LogInWithQQ();
            var tips = new System.Collections.Generic.List<string>();
            Action<object> show = a => tips.Add(((TipsWindow.TipWindowArgs)a).title);
            EventManager.RegisterHandler("INIT_TIPSWINDOW", show);
            try
            {
                // An empty name still goes to the server, whose refusal appears as the
                // PlayerNotExist tip.
                PlayerCharacters.Instance.SendAddFriendREQ("");
                Assert.True(Wait(() => tips.Contains(Localization.Get("PlayerNotExist"))), string.Join(", ", tips));
            }
            finally
            {
                EventManager.RemoveHandler("INIT_TIPSWINDOW", show);
            }
            // After the refusal the list still holds only the role's own entry.
            Assert.Single(PlayerCharacters.Instance.Friends);
        }

        static UIInput Input(GameObject parent, string name, string value)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            UIInput input = go.AddComponent<UIInput>();
            // The label is attached before the value is set.
            input.label = new GameObject("Label").AddComponent<UILabel>();
            input.value = value;
            return input;
        }

        // AccountBind checks the passwords itself, then the server binds the role's account once.
        [Fact]
        public void AccountBindIsAnsweredOnce()
        {
            LogInWithQQ();
            var p = new GameObject("AccountBindMenu");
            AccountBind bind = p.AddComponent<AccountBind>();
            bind.Account = Input(p, "Account", "lancelot01");
            bind.Password = Input(p, "Password", "secret1");
            bind.ConfirmPwd = Input(p, "ConfirmPwd", "secret2");
            bind.Mail = Input(p, "Mail", "lancelot@example.org");
            var tips = new System.Collections.Generic.List<string>();
            Action<object> show = a => tips.Add(((TipsWindow.TipWindowArgs)a).title);
            EventManager.RegisterHandler("INIT_TIPSWINDOW", show);
            try
            {
                bind.OnClickBind();
                // Checked without waiting: a password mismatch is caught locally, and no request
                // goes out.
                Assert.Equal(new[] { Localization.Get("PwdErr1") }, tips);
                bind.ConfirmPwd.value = "secret1";
                // With the passwords matching, the bind reaches the server and its answer is the
                // second tip.
                bind.OnClickBind();
                Assert.True(Wait(() => tips.Count == 2));
                Assert.Equal("账号绑定成功！", tips[1]);
                // A second bind of the same account gets a different answer from the server,
                // checked as the third tip.
                bind.OnClickBind();
                Assert.True(Wait(() => tips.Count == 3));
                Assert.Equal("账号已经绑定！", tips[2]);
            }
            finally
            {
                EventManager.RemoveHandler("INIT_TIPSWINDOW", show);
            }
        }

        static SignMenu SignPanel()
        {
            var p = new GameObject(SignMenu.MENU_NAME);
            // Inactive while its items are wired, so the menu's start runs after items, sign and
            // signed all exist.
            p.SetActive(false);
            SignMenu menu = p.AddComponent<SignMenu>();
            menu.items = new SignItem[SignMenu.MAX_SIGNINDEX];
            for (int i = 0; i < menu.items.Length; i++)
            {
                var it = new GameObject("Item" + i);
                it.transform.SetParent(p.transform);
                SignItem item = it.AddComponent<SignItem>();
                item.signed = new GameObject("Signed");
                item.mask = new GameObject("Mask");
                item.icon = new GameObject("Icon").AddComponent<UISprite>();
                item.desc = new GameObject("Desc").AddComponent<UILabel>();
                var anim = new GameObject("Anim");
                // The Animator shares the object with SignedAnimation.
                anim.AddComponent<Animator>();
                item.anim = anim.AddComponent<SignedAnimation>();
                menu.items[i] = item;
            }
            menu.sign = new GameObject("SignRequest");
            menu.signed = new GameObject("Signed");
            p.SetActive(true);
            return menu;
        }

        [Fact]
        public void SigningTodayGrantsDayOneOnce()
        {
            LogInWithQQ();
            // The login's answers must mark today as unsigned before the panel is built.
            Assert.True(Wait(() => PlayerCharacters.Instance.isNeedSigned));
            SignMenu menu = SignPanel();
            Assert.False(menu.IsSigned);
            // Day one's award and day seven's award come from the sign table, shown in the first
            // and seventh item descriptions.
            Assert.Equal("金币x1000", menu.items[0].desc.text);
            Assert.Equal("钻石x50", menu.items[6].desc.text);
            uint gold = Bag().RoleMoney;

            menu.SendSignRequest();
            Assert.True(Wait(() => menu.IsSigned));
            // The local sign index moves to 1, and only the first item shows as signed.
            Assert.Equal(1, PlayerPrefs.GetInt("SignIndex"));
            Assert.True(menu.items[0].signed.activeSelf);
            Assert.False(menu.items[1].signed.activeSelf);
            Assert.Equal(gold + 1000, Bag().RoleMoney);

            // A second request on the same day gets no further award; a fixed number of frames is
            // used because there is no change to wait for.
            menu.SendSignRequest();
            Frames(20);
            Assert.Equal(1, PlayerPrefs.GetInt("SignIndex"));
            Assert.Equal(gold + 1000, Bag().RoleMoney);

            // Logging in again the same day: the server kept the day signed and its award.
            Frames(100);
            // Clears LoginLogic's finished state so the QQ sign-in can run the login again.
            LoginLogic.Instance.ResetLoginState();
            new GameObject("TencentLogin").AddComponent<TencentLoginMenu>().AuthenticateQQ();
            Assert.True(Wait(() => LoginLogic.Instance.CurrentState == LoginLogic.LoginProcessState.LoginSuccess));
            // Gives the sign state time to arrive before the negative check, which Wait cannot
            // poll for.
            Frames(50);
            Assert.False(PlayerCharacters.Instance.isNeedSigned);
            Assert.Equal(gold + 1000, Bag().RoleMoney);
        }
    }
}
