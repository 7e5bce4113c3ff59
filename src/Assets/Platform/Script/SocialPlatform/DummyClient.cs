// Stand-in for the platform SDK on a host without one: sign-in answers signed in with a stand-in identity (the user id
// it reports) for the platform asked; every charge answers unpaid.
using System;

namespace SocialPlatform
{
    /// <summary>
    /// The chosen platform is the only state, and every member logs through LogUsage before it
    /// answers.
    /// </summary>
    public class DummyClient : PlatformNotify, ITencentClient
    {
        /// <summary>
        /// IsAuthenticated compares this against None, and SignOut sets it back to None.
        /// </summary>
        private PlatformType platform;

        public LoginData LoginData
        {
            get
            {
                // Built anew with fixed strings on each read, and openId comes from GetUserId, so
                // each read also logs one line.
                return new LoginData { platform = platform, openId = GetUserId(), pf = "DummyPf", pfKey = "DummyPfKey",
                    qqAccessToken = "DummyToken", payToken = "DummyToken", wxAccessToken = "DummyToken" };
            }
        }

        public void Authenticate(PlatformType loginPlatform, Action<bool, int> callback)
        {
            LogUsage();
            platform = loginPlatform;
            if (callback != null)
            {
                // Answers synchronously before Authenticate returns, passing true and the platform
                // as its int, and a null callback is skipped. Signing in with PlatformType.None
                // still reports true here while IsAuthenticated stays false.
                callback(true, (int)loginPlatform);
            }
        }

        public bool IsAuthenticated()
        {
            LogUsage();
            return platform != PlatformType.None;
        }

        public void SignOut()
        {
            LogUsage();
            platform = PlatformType.None;
        }

        public string GetUserId()
        {
            LogUsage();
            return "DummyID";
        }

        public string GetUserDisplayName()
        {
            LogUsage();
            return "Player";
        }

        private static void LogUsage()
        {
            // Logged on each call, so the log shows how often this class is reached.
            Logger.d("Received method call on DummyClient - using stub implementation.");
        }

        public  void ShareToQQ(eQQScene secne, string title, string desc, string url, string imgUrl, int imgUrllen, Action<bool> callback)
        {
            LogUsage();
        }

        public void ShareToQQWithPhoto(eQQScene secne, string imgPath, Action<bool> callback)
        {
            LogUsage();
        }

        public void QueryMyInfo(Action<bool> callback)
        {
            LogUsage();
        }

        public void QueryQQGameFriendsInfo(Action<bool> callback)
        {
            LogUsage();
        }

        public void OpenUrl(string url)
        {
            LogUsage();
        }

        public void AuthenticateWithLocalInfo(Action<bool, int> callback)
        {
            // Unlike Authenticate, this does not call callback.
            LogUsage();
        }

        public void GetNotifyData()
        {
            LogUsage();
        }
        public void Charge(int num, string env, bool isCanChangde, bool logEnable, Action<PayResult> callback)
        {
            LogUsage();
            if (callback != null)
            {
                // Answers synchronously with AMOUNT_FAILED, and a null callback is skipped.
                callback(new PayResult { resultCode = PayResultCode.AMOUNT_FAILED });
            }
        }

        public void RefreshWXToken()
        {
            LogUsage();
        }
    }
}
