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
            Loop.Reset();
            var server = new GameServer();
            try
            {
                var go = new GameObject("DataManager");
                go.AddComponent<DataStatistics>();
                go.AddComponent<DataManager>();
                NetworkManager.Instance.Connect(Configuration.Instance.DirServer_IP_QQ, server.Port);

                PlayerCharacters.Instance.SendHeartBeatREQ();
                Assert.False(PlayerCharacters.Instance.IsHeartBeatRSP);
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
    }
}
