/*
 * Sends log text to a log server over UDP. The text is encoded and placed in NetworkManager's send
 * package as message 1191. TDR then packs it into a 2048-byte buffer, and a lazily created
 * UdpClient sends it to the static ip and port.
 */
using System;
using System.Text;

namespace LogCollection
{
    public class LogCollectionHelper
    {
        public static string ip = "203.0.113.10";
        public static int port = 9022;

        public static void SendToLogServer(byte[] param)
        {
            // With no package, the log is dropped without any message.
            if (null == NetworkManager.Instance.sendPkg)
                return;
            NetworkManager.Instance.sendPkg.stHead.wMsgID = 1191;
            // This overwrites the head and body already held in NetworkManager's sendPkg.
            NetworkManager.Instance.sendPkg.stBody.stLogReq = new PKGMETA.CS_PKG_LOG_REQ();
            NetworkManager.Instance.sendPkg.stBody.stLogReq.szLog = param;
            // Packing is limited to this 2048-byte buffer; any pack error is logged and nothing is
            // sent.
            Byte[] send_buffer = new Byte[2048];
            int send_length = 0;
            tsf4g_tdr_csharp.TdrError.ErrorType tdr_ret = (tsf4g_tdr_csharp.TdrError.ErrorType)NetworkManager.Instance.sendPkg.pack(ref send_buffer,
                                           send_buffer.GetLength(0),
                                            ref send_length, 3u);
            if (tdr_ret == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                // 发送数据给日志服务器
                Send(send_buffer, send_length);
            }
            else
            {
                GameDebug.LogError("LOG UDP pack error!");
            }
        }

        public static void SendToLogServer(string param)
        {
            SocialPlatform.Logger.d(param);
            SendToLogServer(Encoding.Default.GetBytes(param));
        }

        public static System.Net.Sockets.UdpClient udp;
        private static void Send(byte[] dgram, int length)
        {
            try
            {
                if (null == udp)
                {
                    // Created once and then reused. Exceptions from creating the client or sending
                    // are logged rather than thrown to the caller.
                    udp = new System.Net.Sockets.UdpClient();
                }
                udp.Send(dgram, length, ip.Trim(), port);
            }
            catch (Exception e)
            {
                SocialPlatform.Logger.e(e.ToString());
            }
        }
    }
}
