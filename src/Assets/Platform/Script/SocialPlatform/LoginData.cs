namespace SocialPlatform
{
    /// <summary>
    /// What a platform sign-in gives: the account and the tokens the game server checks.
    /// </summary>
    public class LoginData
    {
        public PlatformType platform;
        public string openId;
        public string pf;
        public string pfKey;
        public string qqAccessToken;
        public string payToken;
        public long payTokenExpire;
        public string wxAccessToken;
        public long wxAccessTokenExpire;
    }
}
