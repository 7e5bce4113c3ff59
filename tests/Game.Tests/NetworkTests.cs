using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests
    {
        // A heartbeat that PlayerCharacters sends through NetworkManager reaches the game-server stand-in at the address of
        // the Configuration setting, and its answer, received in DataManager's frames, is dispatched to HeartBeatReply.
        [Fact]
        public void HeartBeatSentThroughTheClientIsAnswered()
        {
            // The answer only arrives through DataManager's frames, so the loop below has to run
            // frames and not just wait.
            Loop.Reset();
            var server = new GameServer();
            try
            {
                var go = new GameObject("DataManager");
                go.AddComponent<DataStatistics>();
                go.AddComponent<DataManager>();
                NetworkManager.Instance.Connect(Configuration.Instance.DirServer_IP_QQ, server.Port);

                PlayerCharacters.Instance.SendHeartBeatREQ();
                // The reply flag must still be clear right after sending, because nothing is read
                // until a frame runs.
                Assert.False(PlayerCharacters.Instance.IsHeartBeatRSP);
                // Waits at most 300 rounds of 10 ms, about 3 seconds of real time and 6 seconds of
                // game time at 0.02 per frame. It stops as soon as the reply arrives.
                for (int i = 0; i < 300 && !PlayerCharacters.Instance.IsHeartBeatRSP; i++)
                {
                    Thread.Sleep(10);
                    Loop.Frame(0.02f);
                }

                Assert.True(PlayerCharacters.Instance.IsHeartBeatRSP);
            }
            finally
            {
                NetworkManager.Instance.CloseSocket();
                server.Stop();
            }
        }

        // Answers as the socket hands them over: two in one read, one whose first bytes come alone, and one whose last
        // handler was taken off, which is dropped.
        [Fact]
        public void EachAnswerOfAReadIsDispatchedOnce()
        {
            Loop.Reset();
            int heard = 0;
            // The handler always returns true and counts every dispatch.
            NetworkManager.ServerReplyHandler count = pkg => ++heard > 0;
            NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_HEART_BEAT, count);
            var answer = new PKGMETA.SCPkg();
            answer.stHead.wMsgID = PKGMETA.MSGID.MSG_HEART_BEAT;
            answer.stBody.stHeartBeat = new PKGMETA.SC_PKG_HEARTBEAT();
            byte[] one = new byte[1024];
            int used = 0;
            answer.pack(ref one, one.Length, ref used, 0);
            NetworkManager.Instance.EncryptPackage(ref one, used, 7);

            // The whole 1024-byte buffer is one answer here, so two copies make 2048 bytes in a
            // single read.
            NetworkManager.Instance.OnReceiveData(one.Concat(one).ToArray(), one.Length * 2);
            Assert.Equal(2, heard);
            // Three bytes alone must not dispatch anything; the count rises only once the other
            // 1021 bytes arrive.
            NetworkManager.Instance.OnReceiveData(one.Take(3).ToArray(), 3);
            NetworkManager.Instance.OnReceiveData(one.Skip(3).ToArray(), one.Length - 3);
            Assert.Equal(3, heard);

            // Removal has to pass the same delegate instance that was added.
            NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_HEART_BEAT, count);
            NetworkManager.Instance.OnReceiveData(one, one.Length);
            Assert.Equal(3, heard);
        }
    }
}
