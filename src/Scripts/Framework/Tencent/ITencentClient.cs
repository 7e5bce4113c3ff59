/*
 * Defines the login platform choice and a client contract for authentication, token refresh,
 * sign-out, QQ sharing, profile and friend queries, opening URLs, notifications and payment. Every
 * method that takes a callback reports through an Action delegate, and LoginData is read-only
 * through this interface.
 */
using System;
namespace SocialPlatform
{
    public enum PlatformType
    {
        /// <summary>
        /// None is the zero value, so a default PlatformType selects neither WeiXin nor QQ.
        /// </summary>
        None,
        WeiXin,
        QQ
    }

    public interface ITencentClient
    {
        LoginData LoginData
        {
            get;
        }

        /// <summary>
        /// The callback receives a bool and an int, the same shape as in AuthenticateWithLocalInfo.
        /// </summary>
        void Authenticate(PlatformType loginPlatform, Action<bool, int> callback);

        void AuthenticateWithLocalInfo(Action<bool, int> callback);

        bool IsAuthenticated();

        void RefreshWXToken();

        void SignOut();

        void ShareToQQ(eQQScene secne, string title, string desc, string url, string imgUrl, int imgUrllen, Action<bool> callback);

        void ShareToQQWithPhoto(eQQScene secne, string imgPath, Action<bool> callback);

        void QueryMyInfo(Action<bool> callback);

        void QueryQQGameFriendsInfo(Action<bool> callback);

        void OpenUrl(string url);

        void GetNotifyData();

        /// <summary>
        /// This is the only method whose callback carries a PayResult instead of a bool.
        /// </summary>
        void Charge(int num, string env, bool isCanChangde, bool logEnable, Action<PayResult> callback);
    }
}
