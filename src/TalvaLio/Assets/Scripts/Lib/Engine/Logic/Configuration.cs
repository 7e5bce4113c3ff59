/// <summary>
/// 客户端开关和目录服务器地址 (目录服务器指向本机)
/// </summary>
public class Configuration : BaseSingletonClass<Configuration>
{
    public bool IsOpenNickname = true;
    public bool IsOpenLogReport = false;

    public string DirServer_IP_QQ = "127.0.0.1";
    public int DirServer_Port_QQ = 6298;
    /// <summary>
    /// Holds the same host and port values as the first pair of server fields.
    /// </summary>
    public string DirServer_IP_WeChat = "127.0.0.1";
    public int DirServer_Port_WeChat = 6298;
}
