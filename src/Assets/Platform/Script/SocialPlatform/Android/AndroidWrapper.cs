/*
 * Implements the client on Android by forwarding each request to a Java singleton taken from the
 * bridge class. Replies arrive later through AndroidBridge into the NotifyCallback inherited from
 * PlatformNotify, which also supplies the loginData, authState and callback fields used here. The
 * constructor must run before any request: it makes this object the bridge's owner, attaches the
 * thread to the Java VM, and caches the Java instance and the current activity. Requests flagged
 * for the UI thread are posted to the activity, and the rest are called directly.
 */
using UnityEngine;
using System;

namespace SocialPlatform
{
    public class AndroidClient : PlatformNotify, ITencentClient
    {
        private const string BridgeClassName = "com.tencent.tmgp.MQWS.NativeBridge";

        private AndroidJavaClass bridgeClass;

        private AndroidJavaObject javaObject;

        private AndroidJavaObject mainActivity;

        #region Implementation of ITencentClient

        public AndroidClient()
        {
            // Creates the bridge if needed and points it at this client, so the most recently
            // built AndroidClient receives every reply.
            AndroidBridge.CreateInstance();
            AndroidBridge.Instance.owner = this;

            // JNI calls need the calling thread attached to the Java VM.
            AndroidJNI.AttachCurrentThread();
            bridgeClass = new AndroidJavaClass(BridgeClassName);
            javaObject = bridgeClass.CallStatic<AndroidJavaObject>("GetInstance");

            AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mainActivity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }

        /// <summary>
        /// Exceptions from the direct call or from posting are logged by message and swallowed, so
        /// a failed request still returns normally. An exception inside the posted runnable is
        /// thrown later on the UI thread, outside this try.
        /// </summary>
        void SendToJava(string methodName, bool isUITread, params object[] objects)
        {
            try
            {
                if (isUITread)
                {
                    mainActivity.Call("runOnUiThread", new AndroidJavaRunnable(delegate()
                        {
                            javaObject.Call(methodName, objects);
                        }));
                }
                else
                {
                    javaObject.Call(methodName, objects);
                }

            }
            catch (Exception e)
            {
                Logger.e(e.Message);
            }
        }

        public LoginData LoginData
        {
            get { return loginData; }
        }

        public void Authenticate(PlatformType loginPlatform, Action<bool, int> callback)
        {
            SendToJava("Authenticate", false, (int)loginPlatform);
            // Setting null and then using += leaves only this callback, replacing any from an
            // earlier sign-in request.
            authCallbacks = null;
            authCallbacks += callback;
        }

        public void AuthenticateWithLocalInfo(Action<bool, int> callback)
        {
            SendToJava("LoginWithLocalInfo", true);
            authCallbacks = null;
            authCallbacks += callback;
        }

        public bool IsAuthenticated()
        {
            return authState == AuthState.Authenticated;
        }

        public void SignOut()
        {
            // Local state is reset before Java is told, so IsAuthenticated returns false at once.
            authState = AuthState.Unauthenticated;
            SendToJava("SignOut", false);
        }


        public void ShareToQQ(eQQScene secne, string title, string desc, string url, string imgUrl, int imgUrllen, Action<bool> callback)
        {
            SendToJava("SendToQQ", false,
                (int)secne, title, desc, url, imgUrl, imgUrllen);
        }

        public void ShareToQQWithPhoto(eQQScene secne, string imgPath, Action<bool> callback)
        {
            SendToJava("SendToQQWithPhoto", false, (int)secne, imgPath);
        }

        public void QueryMyInfo(Action<bool> callback)
        {
            SendToJava("QueryMyInfo", false);
        }

        public void QueryQQGameFriendsInfo(Action<bool> callback)
        {
            SendToJava("QueryQQGameFriendsInfo", false);
        }

        public void OpenUrl(string url)
        {
            SendToJava("OpenUrl", false, url);
        }

        public void GetNotifyData()
        {
            SendToJava("GetNoticeData", false, "2");
        }

        public void Charge(int num, string env, bool isCanChangde, bool logEnable, Action<PayResult> callback)
        {
            SendToJava("Charge", true, num, env, isCanChangde, logEnable);
            payResultCallbacks = null;
            // Only the latest Charge callback is kept.
            payResultCallbacks = callback;
        }

        public void RefreshWXToken()
        {
            SendToJava("RefreshWXToken", true);
        }

        #endregion
    }
}
