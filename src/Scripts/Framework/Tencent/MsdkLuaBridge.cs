/*
 * Declares screen direction, notice, content type and QQ scene enums. eQQScene is the scene
 * argument of both ShareToQQ methods in ITencentClient.
 */
namespace SocialPlatform
{
    public enum eMSDK_SCREENDIR
    {
        H,
        V
    }
    public enum eMSG_NOTICETYPE
    {
        eMSG_NOTICETYPE_ALERT,
        eMSG_NOTICETYPE_ALL,
        eMSG_NOTICETYPE_SCROLL
    }
    public enum eMSG_CONTENTTYPE
    {
        eMSG_CONTENTTYPE_IMAGE,
        eMSG_CONTENTTYPE_TEXT,
        eMSG_CONTENTTYPE_WEB
    }
    public enum eQQScene
    {
        QQScene_None,
        QQScene_QZone,
        QQScene_Session
    }
}
