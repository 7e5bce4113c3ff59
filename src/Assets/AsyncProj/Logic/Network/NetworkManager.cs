/*
 * Singleton that owns the game socket and converts typed packets into framed, mostly encrypted
 * bytes and back. To send, callers fill sendPkg and call SendPackage. It packs the packet into
 * packBuffer, encrypts everything after the first 9 bytes unless login is in the QueryGameHost
 * stage, and sends. OnReceiveData takes raw received bytes, splits them into frames by the 7-byte
 * header, decrypts each frame, unpacks it into the shared recvPkg and calls DispatchMessage, which
 * runs the handlers registered for that message id. Update polls the socket and drives both the
 * 30-second heartbeat and the timeout of the single awaited reply. InitInstance and OnLocalize
 * must run before traffic arrives, because dispatch and the error paths use networkStateManager
 * and networkInfo.
 */
using System; 
using System.Collections.Generic; 

using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using tss;
using PKGMETA;
using tsf4g_tdr_csharp;
using UnityEngine.EventSystems;

public sealed class NetworkManager 
{
	/// <summary>
	/// Handler for one incoming message id; it receives the shared recvPkg, which the next unpack
	/// overwrites, and DispatchMessage ignores the bool it returns.
	/// </summary>
	public delegate bool ServerReplyHandler(SCPkg pkg);

	/// <summary>
	/// Request ids are even, and each reply id in WMessageId is the matching request plus one, for
	/// example 1230 and 1231.
	/// </summary>
	public enum C_MESSID
	{
		PVPGetInfoREQ = 1230,
		PVPStartMatchREQ = 1232,
		PVPEndGameREQ = 1234,
		PVPLogoutREQ = 1236,
		PVPUsePropREQ = 1238,
	}

	public static class WMessageId
	{
		public const ushort PVPGetInfoRSP = 1231;
		public const ushort PVPStartMatchRSP = 1233;
		public const ushort PVPEndGameRSP = 1235;
		public const ushort PVPLogoutRSP = 1237;
		public const ushort PVPUsePropRSP = 1239;
	}

	public Dictionary<NetworkState, string> networkInfo = new Dictionary<NetworkState, string>();
	public const float maxTimeOut = 10f;
	public ServerReplyHandler delegateHandler;
	public PKGMETA.CSPkg sendPkg;
	public PKGMETA.SCPkg recvPkg;

	public NetworkStateManager networkStateManager;

	const float heartBeatInterval = 30f;

	/// <summary>
	/// Holder for the single NetworkManager; because the constructor is private, Instance is the
	/// only way to obtain one.
	/// </summary>
	private static  class Nested
	{
		internal static readonly NetworkManager instance = new NetworkManager();
	}
	public static NetworkManager Instance
	{
		get
		{
			return Nested.instance;
		}
	}
    /// <summary>
    /// Used only by ReceiveData: true when the next call must read a fresh header, false after a
    /// call found the stream shorter than the frame.
    /// </summary>
    bool packageIsIntegrated = true;
    /// <summary>
    /// Bytes left over from earlier OnReceiveData calls that do not yet form a whole frame; null
    /// when nothing is pending.
    /// </summary>
    byte[] recvBuff;
    Network socket;
    Dictionary<ushort, ServerReplyHandler> msgReceiver;
    /// <summary>
    /// Fixed 102400-byte target for sendPkg.pack; SendPackage restores it after encryption swaps in
    /// a smaller array.
    /// </summary>
    byte[] packBuffer;
    /// <summary>
    /// Length of the receive header: byte 2 holds this length, and bytes 3 to 6 hold the body
    /// length as a big-endian int, read at offset headSize - 4.
    /// </summary>
    int headSize;
    /// <summary>
    /// Realtime value at the previous Update, so Update measures elapsed real time whatever
    /// Time.timeScale is.
    /// </summary>
    float timeRef;
    /// <summary>
    /// Seconds of logged-in time since the last heartbeat check.
    /// </summary>
    float timeCount;
    /// <summary>
    /// The one reply currently awaited; a SendPackage call that passes a message replaces it, and
    /// either a matching reply or expiry clears it.
    /// </summary>
    NetworkTimeOutManager.TimeoutMessage timeOutMessage;
    bool enableHeartBeat = true;

    byte[] encryptKey;
    byte[] encryptBuffer, dencryptBuffer;

    private NetworkManager()
    {
        sendPkg = new CSPkg();
        recvPkg = new SCPkg();
        packBuffer = new byte[102400];
        headSize = 7;
        // DeEncryPackage receives recvPkg.stHead.bHeadLen, so that value starts out equal to the
        // 7-byte header size.
        recvPkg.stHead.bHeadLen = (byte)headSize;
        msgReceiver = new Dictionary<ushort, ServerReplyHandler>();
        timeRef = Time.realtimeSinceStartup;
        enableHeartBeat = true;
        encryptKey = Encoding.UTF8.GetBytes("ENCRYPT_KEY_16B_");
    }
	public void SetEncryptKey(byte[] key)
	{

		// Overwrites the first 16 bytes of the current key array in place; key must hold at least
		// 16 bytes, or Array.Copy throws.
		Array.Copy (key, 0, this.encryptKey, 0, 16);	
	}
    
    public void InitInstance()
    {
        // Must run before any packet is received, because OnReceiveData and DispatchMessage use
        // networkStateManager, and its constructor registers the reconnect reply handler.
        networkStateManager = new NetworkStateManager(this);
    }
    public void ResetKey()
    {
        // Puts a fresh array of the built-in default bytes in place, undoing any SetEncryptKey.
        encryptKey = Encoding.UTF8.GetBytes("ENCRYPT_KEY_16B_");
    }
    public void OnLocalize()
    {
        // Rebuilds the state-to-text table, using each NetworkState name as the localization key;
        // the error paths index networkInfo directly, so a missing entry throws
        // KeyNotFoundException.
        networkInfo.Clear();
        foreach (object network in Enum.GetValues(typeof(NetworkState)))
        {
            networkInfo.Add((NetworkState)network, Localization.Get(network.ToString()));
        }
    }

    public void DisableHeartBeat()
    {
    }
    public void Destroy()
    {
        // Afterwards the instance holds no buffers or handlers; AddMsgReceiver and
        // RemoveMsgReceiver check msgReceiver for null and do nothing.
        CloseSocket();
        if (msgReceiver != null)
        {
            msgReceiver.Clear();
        }
        msgReceiver = null;
        recvBuff = null;
        sendPkg = null;
        recvPkg = null;
        packBuffer = null;
    }
    public void ReleaseAllReciever()
    {
        if (msgReceiver != null)
        {
            msgReceiver.Clear();
        }
    }

    public void CloseSocket()
    {
        if (socket != null)
        {
            socket.Close();
        }
    }

    
    public bool IsConnected()
    {
        return socket != null ? socket.IsConnected() : false;

    }
    public void Connect(string ip, int port , bool isAsyn = false)
    {
        // The Network object is created once and then reused, so a reconnect after CloseSocket
        // connects the same object again.
        if (socket == null)
        {
            socket = new Network();
        }
        socket.Connect(ip, port, isAsyn);
    }
    /// <summary>
    /// Decrypts everything after headLen with the current key and rebuilds the array as clear
    /// header plus plaintext. It then rewrites bytes 3 to 6 with the plaintext length in network
    /// order, so the unpack that follows reads a body length matching the bytes.
    /// </summary>
    public void DeEncryPackage(ref byte[] PackByte, int headLen)
    {
        dencryptBuffer = new byte[PackByte.Length - headLen];
        Array.Copy(PackByte, headLen, dencryptBuffer, 0, dencryptBuffer.Length);
        dencryptBuffer = TeaEncrypt.tea_decrypt(dencryptBuffer, encryptKey);

        byte[] newBuffer = new byte[headLen + dencryptBuffer.Length];
        Array.Copy(PackByte, 0, newBuffer, 0, headLen);
        Array.Copy(dencryptBuffer, 0, newBuffer, headLen, dencryptBuffer.Length);
        PackByte = newBuffer;

        int encryptedPayloadLen = dencryptBuffer.Length;
        if (BitConverter.IsLittleEndian)
        {
            encryptedPayloadLen = IPAddress.HostToNetworkOrder(encryptedPayloadLen);
        }

        byte[] encryptedPayloadLenBuffer = BitConverter.GetBytes(encryptedPayloadLen);
        for (int i = 0; i < encryptedPayloadLenBuffer.Length; i++)
        {
            PackByte[i + 3] = encryptedPayloadLenBuffer[i];
        }
    }
    /// <summary>
    /// Mirror of DeEncryPackage for sending: only the first len bytes count, the part after headLen
    /// is encrypted, and bytes 3 to 6 receive the ciphertext length. For len 109 and headLen 9, 100
    /// bytes go to tea_encrypt; if it returns N bytes, the method returns 9 + N.
    /// </summary>
    public int EncryptPackage(ref byte[] PackByte, int len, int headLen)
    {
        encryptBuffer = new byte[len - headLen];
        Array.Copy(PackByte, headLen, encryptBuffer, 0, encryptBuffer.Length);
        encryptBuffer = TeaEncrypt.tea_encrypt(encryptBuffer, encryptKey);

        byte[] newBuffer = new byte[headLen + encryptBuffer.Length];
        Array.Copy(PackByte, 0, newBuffer, 0, headLen);
        Array.Copy(encryptBuffer, 0, newBuffer, headLen, encryptBuffer.Length);
        PackByte = newBuffer;

        int encryptedPayloadLen = encryptBuffer.Length;
        if (BitConverter.IsLittleEndian)
        {
            encryptedPayloadLen = IPAddress.HostToNetworkOrder(encryptedPayloadLen);
        }

        byte[] encryptedPayloadLenBuffer = BitConverter.GetBytes(encryptedPayloadLen);
        for (int i = 0; i < encryptedPayloadLenBuffer.Length; i++)
        {
            PackByte[i + 3] = encryptedPayloadLenBuffer[i];
        }
        return PackByte.Length;
    }
    public void SendPackage(NetworkTimeOutManager.TimeoutMessage p_timeOutMessage = null)
    {
        if (socket != null)
        {
            if (sendPkg == null)
            {
                GameDebug.Log("send null message,method return");
                return;
            }
            DataStatistics.GetInstance().MessageHook(sendPkg);
            int size = 0;
            // A null argument leaves any earlier pending wait in place rather than clearing it.
            if (p_timeOutMessage != null)
            {
                timeOutMessage = p_timeOutMessage;
            }
            sendPkg.stHead.wVersion = 3;
            // size receives the number of bytes packed into packBuffer.
            TdrError.ErrorType retPack = sendPkg.pack(ref packBuffer, packBuffer.GetLength(0), ref size, 3);
            if (retPack == TdrError.ErrorType.TDR_NO_ERROR)
            {
                bool isAsyn = false;
                // While login is in the QueryGameHost stage, packets go out unencrypted;
                // OnReceiveData applies the same test to incoming packets.
                if (LoginLogic.Instance.CurrentState == LoginLogic.LoginProcessState.QueryGameHost)
                {
                    socket.Send(packBuffer, size, isAsyn);
                }
                else
                {
                    // EncryptPackage replaces packBuffer through ref with a new, exactly sized
                    // array; saving and restoring the original keeps the 102400-byte buffer for
                    // the next pack.
                    byte[] outBuffer = packBuffer;
                    int encryptSize = EncryptPackage(ref packBuffer, size, 9);
                    socket.Send(packBuffer, encryptSize, isAsyn);
                    packBuffer = outBuffer;
                }            
            }
            else
            {
                GameDebug.Log("Pack buffer as tdr error, code = " + retPack);
            }
        }
    }

    public void Update()
    {    
        if (socket != null)
        {
            socket.Receive();
        }
        // Elapsed real seconds since the previous Update; the first call measures from
        // construction.
        float DeltaTime = Time.realtimeSinceStartup -timeRef ;
        timeRef = Time.realtimeSinceStartup;
        HeartBeatTest(DeltaTime);

        if (timeOutMessage != null)
        {
            timeOutMessage.timer += DeltaTime;
            // Once past waitEnableTime, the wait indicator is requested every frame;
            // InstantiateWaitPrefab returns early when it is already showing.
            if (timeOutMessage.timer > timeOutMessage.waitEnableTime && NetworkTimeOutManager.GetInstance())
            {
                NetworkTimeOutManager.GetInstance().InstantiateWaitPrefab();
            }
            // Once past maxWaitTime, the callback runs once, the indicator is hidden and the wait
            // is dropped, so a late reply no longer affects it.
            if (timeOutMessage.timer > timeOutMessage.maxWaitTime)
            {           
                if (timeOutMessage.receiveTimeOut != null)
                {
                    timeOutMessage.receiveTimeOut();
                }
                if (NetworkTimeOutManager.GetInstance())
                {
                    NetworkTimeOutManager.GetInstance().DestroyPrefab();
                }               
                timeOutMessage = null;
            }
        }       
    }



    /// <summary>
    /// Reassembles frames from received chunks. Pending recvBuff bytes are joined with the new
    /// ones, each complete frame is unpacked into recvPkg and dispatched, and any partial tail
    /// stays in recvBuff for the next call.
    /// </summary>
    public void OnReceiveData(byte[] buffer,int buffSize)
    {
        if (buffer != null )
        {
            int size = 0;
            if (recvBuff != null)
            {
                size = buffSize + recvBuff.GetLength(0); ;
            }
            else
            {
                size = buffSize;
            }
            // With no more than headSize bytes the body length cannot be read yet, so all bytes
            // are stored for later.
            if (size > headSize)
            {
                byte[] outBuf = null;
                if (recvBuff != null)
                {
                    outBuf = new byte[size];
                    Array.Copy(recvBuff, 0, outBuf, 0, recvBuff.GetLength(0));
                    Array.Copy(buffer, 0, outBuf, recvBuff.GetLength(0), buffer.GetLength(0));
                }
                else
                {
                    outBuf = buffer;
                }
                int bodylen = BitConverter.ToInt32(outBuf, headSize - 4);
                int outPos = 0;
                int remainSize = size;
                
                if (BitConverter.IsLittleEndian)
                {
                    bodylen = IPAddress.NetworkToHostOrder(bodylen);
                }
                GameDebug.Log("remain size = " + remainSize + "body length" + bodylen);
                
                // A frame needs headSize + bodylen bytes, so a body of 10 needs at least 17.
                while (remainSize >= bodylen + headSize)
                {
                    TdrError.ErrorType unpackRet = TdrError.ErrorType.TDR_NO_ERROR;
                    outPos = 0;

                    if(LoginLogic.Instance.CurrentState == LoginLogic.LoginProcessState.QueryGameHost)
                    {
                        unpackRet = recvPkg.unpack(ref outBuf, outBuf.GetLength(0), ref outPos, 0);
                    }
                    else
                    {
                        // Outside QueryGameHost, exactly one frame is copied out and decrypted
                        // before unpacking, which leaves outBuf intact for the shift below.
                        byte[] singlePackBuffer = new byte[bodylen + headSize];
                        Array.Copy(outBuf, 0, singlePackBuffer, 0, singlePackBuffer.Length);

                        DeEncryPackage(ref singlePackBuffer, (int)recvPkg.stHead.bHeadLen);
                        unpackRet = recvPkg.unpack(ref singlePackBuffer, singlePackBuffer.GetLength(0), ref outPos, 0);
                    }  
                    


                    if (unpackRet == TdrError.ErrorType.TDR_NO_ERROR)
                    {
                        DispatchMessage();
                        // Drops the consumed frame. For example, 30 bytes holding a 17-byte frame
                        // leave remainSize 13. Those 13 bytes move to a new outBuf; if the next
                        // body length read there is 20, 13 < 27 ends the loop and the bytes wait
                        // in recvBuff.
                        remainSize -= bodylen + headSize;
                        if (remainSize > 0)
                        {
                            byte[] moveBuf = new byte[remainSize];
                            Array.Copy(outBuf, bodylen + headSize, moveBuf, 0, remainSize);
                            outBuf = null;
                            outBuf = moveBuf;
                            // Fewer than headSize bytes remain, so the next length field is
                            // incomplete; the loop stops and keeps them.
                            if (remainSize < headSize)
                            {
                                break;
                            }
                            bodylen = BitConverter.ToInt32(outBuf, headSize - 4);
                            if (BitConverter.IsLittleEndian)
                            {
                                bodylen = IPAddress.NetworkToHostOrder(bodylen);
                            }                           
                        }
                        else
                        {
                            outBuf = null;
                        }
                    }
                    else
                    {
                        // On an unpack error the loop stops, the undecoded bytes stay in recvBuff,
                        // and the state changes to NetworkDataError.
                        GameDebug.Log(unpackRet);
                        networkStateManager.DoChangeState(NetworkState.NetworkDataError);
                        break;
                    } 
                }
                if (outBuf != null)
                {
                    recvBuff = outBuf;
                }
                else
                {
                    recvBuff = null;
                }
            }
            else
            {
                byte[] keepBuf = new byte[size];
                if (recvBuff != null)
                {
                    Array.Copy(recvBuff, 0, keepBuf, 0, recvBuff.GetLength(0));
                }
                Array.Copy(buffer, 0, keepBuf, size - buffSize, buffSize);
                recvBuff = keepBuf;
            }
        }
    }
    /// <summary>
    /// Several handlers for the same id combine into one multicast delegate, and each of them runs
    /// on dispatch.
    /// </summary>
    public void AddMsgReceiver(ushort message, ServerReplyHandler handleName)
    {
        if (handleName != null && msgReceiver != null)
        {
            if (msgReceiver.ContainsKey(message))
            {
                msgReceiver[message] += handleName;
            }
            else
            {
                msgReceiver.Add(message, handleName);
            }
        }       
    }
    /// <summary>
    /// The entry is removed once its last handler is gone, so DispatchMessage finds only ids that
    /// still have handlers.
    /// </summary>
    public void RemoveMsgReceiver(ushort message, ServerReplyHandler handleName)
    {
        if (handleName != null && msgReceiver != null && msgReceiver.ContainsKey(message))
        {           
            msgReceiver[message] -= handleName;         
            if (msgReceiver[message] == null)
            {
                msgReceiver.Remove(message);
            }
        }
        else
        {
        }      
    }

    /// <summary>
    /// Runs the handlers for the message now in recvPkg. Setting ReceivedState first queues the
    /// state handlers; the registered delegate is then invoked directly on the calling thread.
    /// </summary>
    public void DispatchMessage()
    {
        networkStateManager.DoChangeState(NetworkState.ReceivedState);
        SocialPlatform.Logger.d("DispatchMessage Message ID = " + (CS_MSG_GROUP)recvPkg.stHead.wMsgID);
        if (msgReceiver.ContainsKey(recvPkg.stHead.wMsgID))
        {
            try
            {
                // A multicast delegate runs its handlers in the order they were added, and an
                // exception from one stops the rest.
                msgReceiver[recvPkg.stHead.wMsgID](recvPkg);
            }
            catch (Exception e)
            {
                // Builds a readable name from the message enum by removing SC_ and _RSP, turning
                // underscores into spaces and uppercasing, so a name shaped SC_A_B_RSP logs as A
                // B.
                string msgName = ((CS_MSG_GROUP) recvPkg.stHead.wMsgID).ToString();
                msgName = msgName.Replace ("SC_", string.Empty);
                msgName = msgName.Replace ("_RSP", string.Empty);
                msgName = msgName.Replace ("_", " ");
                msgName = msgName.ToUpper ();

                SocialPlatform.Logger.e("Exception at message id " + msgName);
                SocialPlatform.Logger.e(string.Format("Exception target is {0}", msgReceiver[recvPkg.stHead.wMsgID].Target.ToString()));
                SocialPlatform.Logger.e(e.ToString());

                // Any handler exception ends in a single-button tip whose button returns to the
                // Start scene.
                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.title = NetworkManager.Instance.networkInfo[NetworkState.NetworkDataError];
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, (int)EventManager.TipsMode.SingleButton, networkStateManager.BackToStartLevel);

            }
        }
        else
        {
            GameDebug.Log("Non exist message head ID:" + recvPkg.stHead.wMsgID);
        }
        // A reply with the awaited id ends the timeout wait and hides the indicator, whether or
        // not a handler was registered.
        if (timeOutMessage != null && timeOutMessage.receiveMessageId == recvPkg.stHead.wMsgID)
        {
            if (NetworkTimeOutManager.GetInstance())
            {
                NetworkTimeOutManager.GetInstance().DestroyPrefab();
            }
            timeOutMessage = null;
        }
    }

    /// <summary>
    /// Stream-based reader that handles one frame per call. It reads the header to size the frame
    /// and returns early while the stream holds fewer bytes; otherwise it reads, unpacks and
    /// dispatches the frame without decryption.
    /// </summary>
    public void ReceiveData(NetworkStream dataStream)
    {
        int size = 0;
        byte[] dataBuffer = null;
        using (BinaryReader br = new BinaryReader(dataStream, System.Text.Encoding.UTF8, true))
        {

            if (packageIsIntegrated == true)
            {
                dataStream.Position += 2;
                byte headLen = br.ReadByte();
                if (headLen != headSize)
                {
                    GameDebug.Log("Network Package head check fail");
                }

                int payLoadSize = br.ReadInt32();
                GameDebug.Log("Network Package body size = " + payLoadSize);
                if (BitConverter.IsLittleEndian)
                {
                    payLoadSize = IPAddress.NetworkToHostOrder(payLoadSize);
                }
                size = payLoadSize + headSize;
                dataStream.Position -= headSize - 4;
                dataBuffer = new byte[size];
            }

            // When this call skipped the header, size stays 0 and dataBuffer stays null, so the
            // call only sets packageIsIntegrated back to true.
            if (dataStream.Length < size)
            {
                packageIsIntegrated = false;
                return;
            }
            packageIsIntegrated = true;
            if (dataBuffer != null)
            {
                dataStream.Read(dataBuffer, 0, size);

                int pos = 0;
                TdrError.ErrorType ret = recvPkg.unpack(ref dataBuffer, dataBuffer.GetLength(0), ref pos, 0);
                if (ret == TdrError.ErrorType.TDR_NO_ERROR)
                {
                    DispatchMessage();
                }
            }
        }
    }

	/// <summary>
	/// Heartbeat check driven by Update. It does nothing when DataManager exists with heartbeat
	/// disabled, and it runs only while login is LoginSuccess.
	/// </summary>
	void HeartBeatTest(float deltaTime)
	{
		if (DataManager.GetInstance () && (!DataManager.GetInstance ().enableHeartBeat))
		{
			return;
		}
		if (LoginLogic.Instance.CurrentState != LoginLogic.LoginProcessState.LoginSuccess)
		{
			enableHeartBeat = false;
		}
		else
		{
			enableHeartBeat = true;
		}

		if (!enableHeartBeat)
		{
			return;
		}

		// Only logged-in time accumulates; at 60 frames per second, about 1800 Updates pass before
		// the 30-second interval is exceeded and the counter restarts at 0.
		timeCount += deltaTime;
		if (timeCount > heartBeatInterval)
        {           
            timeCount = 0;
            // A new request goes out only if PlayerCharacters recorded a reply to the previous
            // one; otherwise a high-priority disconnect tip offers the way back to the Start
            // scene.
            if (PlayerCharacters.Instance.IsHeartBeatRSP)
            {
                PlayerCharacters.Instance.SendHeartBeatREQ();
            }
            else
            {              
                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.title = NetworkManager.Instance.networkInfo[NetworkState.DisConnectState];
                args.priority = TipsWindow.TipsWindowPriority.Priority_High;
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, (int)EventManager.TipsMode.SingleButton, networkStateManager.BackToStartLevel);
            }          
        }
    }
}
