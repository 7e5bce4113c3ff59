using System.IO;
using System.Net.Sockets;
using System.Text;
using PKGMETA;
using tsf4g_tdr_csharp;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests
    {
        // The directory login that the client sends first is answered with the game server's address on this machine.
        [Fact]
        public void DirectoryLoginIsAnsweredWithTheGameServerOnThisMachine()
        {
            var server = new GameServer();
            try
            {
                var request = new CSPkg();
                request.stHead.wMsgID = (ushort)MessageLogin.DIR_GET_THIRD_LOGIN_ADDR_REQ;
                request.stBody.stDirLoginReq = new CS_PKG_DIR_LOGIN_REQ();
                request.stBody.stDirLoginReq.szAccountName = Encoding.UTF8.GetBytes("player");
                byte[] buffer = new byte[4096];
                int size = 0;
                Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, request.pack(ref buffer, buffer.Length, ref size, 3));

                using (var client = new TcpClient("127.0.0.1", server.Port))
                {
                    NetworkStream stream = client.GetStream();
                    stream.Write(buffer, 0, size);
                    byte[] head = new byte[7];
                    stream.ReadExactly(head, 0, 7);
                    int bodyLen = System.Net.IPAddress.NetworkToHostOrder(System.BitConverter.ToInt32(head, 3));
                    byte[] packet = new byte[7 + bodyLen];
                    head.CopyTo(packet, 0);
                    stream.ReadExactly(packet, 7, bodyLen);

                    var answer = new SCPkg();
                    int used = 0;
                    Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, answer.unpack(ref packet, packet.Length, ref used, 0));
                    Assert.Equal((ushort)MessageLogin.DIR_GET_THIRD_LOGIN_ADDR_RSP, answer.stHead.wMsgID);
                    Assert.Equal("tcp://127.0.0.1:" + server.Port + "?zone=1", TdrHelper.ConvertTDRString(answer.stBody.stDirLoginRsp.szURL));
                }
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
