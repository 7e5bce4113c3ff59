using System;
using UnityEngine;

namespace SocialPlatform
{
    /// <summary>
    /// Chooses the platform client for the device the game runs on and hands the sign-in calls to it.
    /// </summary>
    public class TencentPlatform
    {
        // The app's MSDK registration is not part of the scripts; it stays empty here.
        public const int QQAppId = 0;
        public const string QQAppKey = "";
        public const string WeiXinAppId = "";
        public const string WeiXinAppKey = "";

        private static TencentPlatform instance;

        public static TencentPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new TencentPlatform();
                return instance;
            }
        }

        public ITencentClient Client { get; private set; }

        /// <summary>
        /// The platform the player signed in with.
        /// </summary>
        public PlatformType PlatformType { get; set; }

        private TencentPlatform()
        {
            if (Application.platform == RuntimePlatform.Android)
                Client = new AndroidClient();
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                Client = new IosClient();
            else
                Client = new DummyClient();
        }

        public void Authenticate(PlatformType loginPlatform, Action<bool, int> callback)
        {
            Client.Authenticate(loginPlatform, callback);
        }

        public void AuthenticateWithLocalInfo(Action<bool, int> callback)
        {
            Client.AuthenticateWithLocalInfo(callback);
        }

        public bool IsAuthenticated()
        {
            return Client.IsAuthenticated();
        }

        public void SignOut()
        {
            Client.SignOut();
            PlatformType = PlatformType.None;
        }
    }
}
