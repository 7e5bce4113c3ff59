/*
 * Runs third-party login for the main menu: on enable it tries a silent sign-in with stored
 * credentials, and the two platform buttons start an interactive one, all reporting to
 * OnAuthenticate. Success records the platform on the platform singleton and hands off to
 * LoginLogic's directory-server login; failure resets login state and shows a tip. Handlers
 * registered with LoginLogic in Awake turn password, role-data and timeout failures into localized
 * tips, each resetting login state first.
 */
using UnityEngine;
using SocialPlatform;

public class TencentLoginMenu : MonoBehaviour 
{
    public AudioClip bgm;

    [Header("Login Button")]
    public UIButton weiXinButton;
    public UIButton QQButton;

    private SocialPlatform.PlatformType platformType;

    void Awake()
    {
        LoginLogic.Instance.RegisterHandler(LoginLogic.LoginProcessState.PassWordError, PassWordError);
        LoginLogic.Instance.RegisterHandler(LoginLogic.LoginProcessState.RoleDataError, RoleDataError);
        LoginLogic.Instance.RegisterHandler(LoginLogic.LoginProcessState.CommunicateTimeOut, CommunicateTimeOut);
    }

    void OnDestroy()
    {
        LoginLogic.Instance.RemoveHandler(LoginLogic.LoginProcessState.PassWordError, PassWordError);
        LoginLogic.Instance.RemoveHandler(LoginLogic.LoginProcessState.RoleDataError, RoleDataError);
        LoginLogic.Instance.RemoveHandler(LoginLogic.LoginProcessState.CommunicateTimeOut, CommunicateTimeOut);
    }

    void OnEnable()
    {
        // Cleared on each enable; the silent attempt's result sets it again in OnAuthenticate.
        platformType = SocialPlatform.PlatformType.None;
        
        SocialPlatform.TencentPlatform.Instance.AuthenticateWithLocalInfo(new System.Action<bool, int>(OnAuthenticate));
    }

    void InActiveLoginButton()
    {
        weiXinButton.isEnabled = false;
        QQButton.isEnabled = false;
    }

    void ActiveLoginButton()
    {
        weiXinButton.isEnabled = true;
        QQButton.isEnabled = true;
    }

    public void AuthenticateQQ()
    {
        // The value set here is replaced by whatever type the callback reports on success.
        platformType = SocialPlatform.PlatformType.QQ;

        SocialPlatform.TencentPlatform.Instance.Authenticate(SocialPlatform.PlatformType.QQ, new System.Action<bool, int>(OnAuthenticate));
    }

    public void AuthenticateWeiXin()
    {
        platformType = SocialPlatform.PlatformType.WeiXin;
       
        SocialPlatform.TencentPlatform.Instance.Authenticate(SocialPlatform.PlatformType.WeiXin, new System.Action<bool, int>(OnAuthenticate));
    }

    //第三方登陆
    public void OnAuthenticate(bool success, int errorCode)
    {
        // The int argument means different things by outcome: when success is false it is a
        // failure code, read by OnAuthenticateFailed.
        if (success)
        {
            SocialPlatform.Logger.d("OnAuthenticate success");

            //errorCode返回平台类型
            platformType = (SocialPlatform.PlatformType)errorCode;
            SocialPlatform.TencentPlatform.Instance.PlatformType = platformType;

            LoginLogic.Instance.LoginDirServer(platformType);
        }
        else
        {
            platformType = SocialPlatform.PlatformType.None;
            OnAuthenticateFailed(errorCode);
        }
    }

    //第三方登录出错
    void OnAuthenticateFailed(int errorCode)
    {
        string desc = string.Empty;
        // Codes 1001 and 2002 share one description; any other unlisted code leaves desc empty.
        switch (errorCode)
        {
            case 1001:
            case 2002:
                {
                    desc = "授权取消";
                }
                break;
            case 1004:
                {
                    desc = "手Q未安装";
                }
                break;
            case 1005:
                {
                    desc = "客户端不支持";
                }
                break;
            case 2000:
                {
                    desc = "微信未安装";
                }
                break;
            default:

                break;
        }

        // Resetting login state comes first here, as in the three LoginLogic handlers below.
        LoginLogic.Instance.ResetLoginState();
        TipsWindow.TipWindowArgs tip = new TipsWindow.TipWindowArgs();
        tip.title = "认证失败";
        tip.firstSubDesc = desc;
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tip, 68, null, null);
    }

    /// <summary>
    /// Starts the directory-server login with a fixed platform, skipping authentication entirely.
    /// </summary>
    public void DirServerLoginTest()
    {
        LoginLogic.Instance.LoginDirServer(SocialPlatform.PlatformType.WeiXin);
    }

    /// <summary>
    /// Opens a fixed web address through the platform client.
    /// </summary>
    public void OpenUrlTest()
    {
        SocialPlatform.TencentPlatform.Instance.Client.OpenUrl("www.baidu.com");
    }

    public void SignOut()
    {
        SocialPlatform.TencentPlatform.Instance.SignOut();

        platformType = SocialPlatform.PlatformType.None;
    }

    /// <summary>
    /// Unlike OnEnable, this calls the platform client directly rather than the singleton's own
    /// AuthenticateWithLocalInfo; both report to OnAuthenticate.
    /// </summary>
    public void LoginWithLocalInfo()
    {
        SocialPlatform.TencentPlatform.Instance.Client.AuthenticateWithLocalInfo(OnAuthenticate);
    }

    /// <summary>
    /// Each of these three handlers follows the same pattern: reset login state, then show a
    /// localized tip keyed by the failure.
    /// </summary>
    void PassWordError()
    {
        LoginLogic.Instance.ResetLoginState();

        TipsWindow.TipWindowArgs tip = new TipsWindow.TipWindowArgs();
        tip.title = Localization.Get("PassWordError");
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tip, 260);
    }

    void RoleDataError()
    {
        LoginLogic.Instance.ResetLoginState();

        TipsWindow.TipWindowArgs tip = new TipsWindow.TipWindowArgs();
        tip.title = Localization.Get("RoleDataError");
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tip, 260);
    }
    
    void CommunicateTimeOut()
    {
        LoginLogic.Instance.ResetLoginState();

        TipsWindow.TipWindowArgs tip = new TipsWindow.TipWindowArgs();
        tip.title = Localization.Get("CommunicateTimeOut");
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tip, 260);
    }
}
