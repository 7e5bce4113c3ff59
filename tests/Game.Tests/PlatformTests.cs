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
            client.Authenticate(PlatformType.QQ, (ok, c) => { success = ok; code = c; });
            Assert.False(client.IsAuthenticated());

            GameObject.Find("AndroidBridge").SendMessage("NotifyCallback",
                "{\"type\":\"login\",\"success\":true,\"loginData\":{\"platform\":2,\"openId\":\"OPEN1\"}}");

            Assert.True(success);
            Assert.Equal((int)PlatformType.QQ, code);
            Assert.True(client.IsAuthenticated());
            Assert.Equal("OPEN1", client.LoginData.openId);
        }
    }
}
