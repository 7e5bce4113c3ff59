using gamedef;
using SocialPlatform;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlatformTests
    {
        // The Java side answers a sign-in with UnitySendMessage("AndroidBridge", "NotifyCallback", json):
        // the client keeps the login data and hands the result on to the caller's callback.
        [Fact]
        public void AndroidSignInAnswerReachesTheCallerAndKeepsTheLoginData()
        {
            Loop.Reset();
            var client = new AndroidClient();
            bool? success = null;
            int code = -1;
            // The callback gets the platform as its code, which the test checks against QQ below.
            client.Authenticate(PlatformType.QQ, (ok, c) => { success = ok; code = c; });
            Assert.False(client.IsAuthenticated());

            // Authenticate must leave a GameObject named AndroidBridge in the scene, or Find
            // returns null and this line throws.
            GameObject.Find("AndroidBridge").SendMessage("NotifyCallback",
                "{\"type\":\"login\",\"success\":true,\"loginData\":{\"platform\":2,\"openId\":\"OPEN1\"}}");

            Assert.True(success);
            Assert.Equal((int)PlatformType.QQ, code);
            Assert.True(client.IsAuthenticated());
            Assert.Equal("OPEN1", client.LoginData.openId);
        }

        // The 元宝 goods (what CheckBuy offers when diamonds run short) are paid in money through SDKManager.Pay:
        // billing answers unpaid, so the caller's failure callback runs and nothing is handed over or counted.
        [Fact]
        public void MoneyPurchaseEndsUnpaidAndRunsTheCallersFailurePath()
        {
            // ShopConfigHelper reads the loaded config, so the config has to be loaded first.
            ConfigTests.LoadConfig();
            new GameObject("SDKManager").AddComponent<SDKManager>();
            // Row 40006 is paid in money; the test asserts its Rmb consume type below.
            ShopDefine shop = ShopConfigHelper.Instance.Get(40006u);
            bool saved = false, failed = false;

            ShopController.CheckBuy(shop, ShopController.GetItemPrice(shop), (ConsumeType)shop.ConsumeType,
                () => saved = true, true, () => failed = true);

            Assert.Equal(ConsumeType.Rmb, (ConsumeType)shop.ConsumeType);
            Assert.True(failed);
            Assert.False(saved);
            // A failed payment leaves BuyCount at 0.
            Assert.Equal(0, SaveDataManager.Instance.Get<int>("BuyCount"));
        }
    }
}
