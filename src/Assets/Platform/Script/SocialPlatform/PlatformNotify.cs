using System;
using System.Text.Json;

namespace SocialPlatform
{
    public enum AuthState
    {
        Unauthenticated,
        Authenticated
    }

    /// <summary>
    /// Notifications from the native platform side: sign-in and pay results are handed on to the
    /// callbacks waiting for them; the login data of a sign-in is kept here.
    /// </summary>
    public class PlatformNotify
    {
        private class Notify
        {
            public string type;
            public bool success;
            public int errorCode;
            public LoginData loginData;
            public PayResult payResult;
        }

        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

        protected LoginData loginData = new LoginData();

        protected AuthState authState = AuthState.Unauthenticated;

        protected Action<bool, int> authCallbacks;

        protected Action<PayResult> payResultCallbacks;

        /// <summary>
        /// A notification as json: {"type":"login","success":..,"errorCode":..,"loginData":{..}} or {"type":"pay","payResult":{..}}
        /// </summary>
        public void NotifyCallback(string jsonString)
        {
            Notify notify = JsonSerializer.Deserialize<Notify>(jsonString, jsonOptions);
            if (notify.type == "login")
            {
                if (notify.success)
                    OnLogin(notify.loginData);
                else
                    OnLoginFailed(notify.errorCode);
            }
            else if (notify.type == "pay" && payResultCallbacks != null)
            {
                payResultCallbacks(notify.payResult);
            }
        }

        public void OnLoginSuccess(string json)
        {
            OnLogin(JsonSerializer.Deserialize<LoginData>(json, jsonOptions));
        }

        public void OnLoginFailed(string errorMsg)
        {
            Logger.e(errorMsg);
            OnLoginFailed(0);
        }

        private void OnLogin(LoginData data)
        {
            loginData = data;
            authState = AuthState.Authenticated;
            // on success the code is the platform signed in with
            if (authCallbacks != null)
                authCallbacks(true, (int)data.platform);
        }

        private void OnLoginFailed(int errorCode)
        {
            authState = AuthState.Unauthenticated;
            if (authCallbacks != null)
                authCallbacks(false, errorCode);
        }
    }
}
