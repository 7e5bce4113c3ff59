/*
 * Wraps one TcpClient connection and reports each outcome to NetworkManager's networkStateManager
 * as a state change. Connect either blocks or begins an asynchronous connect that completes in
 * RequestCallBack, and a wait prefab is shown through Screensaver until the attempt ends. Receive
 * is a poll that reads only data already available and hands each chunk to
 * NetworkManager.OnReceiveData. Send checks the network state, then writes synchronously or
 * asynchronously. Receive and Send fetch the stream on demand, and Close drops both the client and
 * the stream, so the next Connect builds a new TcpClient.
 */
using System;
using System.Net.Sockets;
using System.IO;

public class Network
{
    TcpClient connector;
    public NetworkStream netStream;
    /// <summary>
    /// Shared receive buffer. Each Receive copies out only the bytes it read, so data larger than
    /// 10240 bytes arrives over several calls.
    /// </summary>
    byte[] readBuffer = new byte[10240];

    public Network()
    {
    }

    /// <summary>
    /// 连接服务器
    /// </summary>
    /// <param name="ip"></param>
    /// <param name="port"></param>
    /// <param name="isAsyn"></param>
    public void Connect(string ip, int port, bool isAsyn = false)
    {
        try
        {
            // The client is reused across calls until Close sets it to null.
            if (connector == null)
            {
                connector = new TcpClient(AddressFamily.InterNetwork);
            }
            if (isAsyn)
            {
                // The wait prefab is shown through Loom, and RequestCallBack hides it again
                // whatever the connect result.
                Loom.QueueOnMainThread(() =>
                {
                    this.Screensaver(true);
                });
                connector.BeginConnect(ip.Trim(), port, RequestCallBack, connector);
                // Cleared so that Receive and Send fetch the stream from the newly connected
                // client instead of keeping an earlier one.
                netStream = null;
            }
            else
            {
                connector.Connect(ip.Trim(), port);
                // The blocking connect has already succeeded at this point, which matches the
                // point the asynchronous path reaches in RequestCallBack.
                NetworkManager.Instance.networkStateManager.DoChangeState(NetworkState.ConnectingState);
            }
        }
        catch (SocketException ex)
        {
            // Every failure path hides the wait prefab. Socket errors become a state through their
            // error code, I/O errors become DisConnectState, and any other error is only logged.
            Loom.QueueOnMainThread(() =>
            {
                this.Screensaver(false);
            });
            var errorCode = ex.SocketErrorCode;
            NetworkManager.Instance.networkStateManager.DoChangeState(errorCode);
        }
        catch (System.IO.IOException ex)
        {
            Loom.QueueOnMainThread(() =>
            {
                this.Screensaver(false);
            });
            GameDebug.Log("Failed to send error." + ex);
            NetworkManager.Instance.networkStateManager.DoChangeState(NetworkState.DisConnectState);
        }
        catch (Exception ex)
        {
            Loom.QueueOnMainThread(() =>
            {
                this.Screensaver(false);
            });
            GameDebug.Log(ex);
        }
    }

    /// <summary>
    /// 连接请求回调
    /// </summary>
    /// <param name="iar">异步对象</param>
    private void RequestCallBack(System.IAsyncResult iar)
    {
        // Queued before EndConnect, so the wait prefab is removed on success and on failure alike.
        Loom.QueueOnMainThread(() =>
        {
            this.Screensaver(false);
        });
        try
        {
            // The client was passed to BeginConnect as the state object. EndConnect rethrows any
            // connect error, and the handlers below turn it into a state.
            TcpClient connector = (TcpClient)iar.AsyncState;
            connector.EndConnect(iar);
            NetworkManager.Instance.networkStateManager.DoChangeState(NetworkState.ConnectingState);
            GameDebug.Log("connecting success");
        }
        catch (SocketException ex)
        {
            NetworkManager.Instance.networkStateManager.DoChangeState(ex.SocketErrorCode);
        }
        catch (System.IO.IOException ex)
        {
            GameDebug.Log("Failed to send error." + ex);
            NetworkManager.Instance.networkStateManager.DoChangeState(NetworkState.DisConnectState);
        }
        catch (Exception ex)
        {
            GameDebug.LogError(ex.ToString());
        }
    }

    /// <summary>
    /// 接收数据
    /// </summary>
    public void Receive()
    {
        if (connector != null && connector.Connected)
        {
            try
            {
                if (netStream == null)
                {
                    netStream = connector.GetStream();
                }//不会阻塞线程的方法
                // Checking DataAvailable keeps Read from blocking the caller, so Receive can be
                // polled repeatedly. When nothing is pending, it returns without doing anything.
                if (netStream.CanRead && netStream.DataAvailable)
                {
                    int byteLen = netStream.Read(readBuffer, 0, readBuffer.GetLength(0));
                    if (byteLen > 0)
                    {
                        GameDebug.Log("Read " + byteLen.ToString() + "bytes data from server");
                        // The new array holds exactly byteLen bytes (for example, 300 bytes read
                        // gives a 300-byte message), so the handler can keep it while readBuffer
                        // is reused.
                        byte[] message = new byte[byteLen];
                        Array.Copy(readBuffer, 0, message, 0, byteLen);
                        NetworkManager.Instance.OnReceiveData(message, byteLen);
                    }
                }
            }
            catch (SocketException ex)
            {
                NetworkManager.Instance.networkStateManager.DoChangeState(ex.SocketErrorCode);
            }
            catch (System.IO.IOException ex)
            {
                GameDebug.Log("Failed to send error." + ex);
                NetworkManager.Instance.networkStateManager.DoChangeState(NetworkState.DisConnectState);
            }
            catch (Exception ex)
            {
                GameDebug.Log("Failed to receive error." + ex);
            }
        }
    }

    void ReceiveCallBack(IAsyncResult ar)
    {
        try
        {
        }
        catch (SocketException ex)
        {
            NetworkManager.Instance.networkStateManager.DoChangeState(ex.SocketErrorCode);
        }
        catch (System.IO.IOException ex)
        {
            GameDebug.Log("Failed to send error." + ex);
            NetworkManager.Instance.networkStateManager.DoChangeState(NetworkState.DisConnectState);
        }
        catch (Exception ex)
        {
            GameDebug.Log(ex);
        }
    }

    /// <summary>
    /// 发送数据
    /// </summary>
    /// <param name="buffer"></param>
    /// <param name="size"></param>
    /// <param name="isAsyn"></param>
    public void Send(byte[] buffer, int size, bool isAsyn = true)
    {
        // If the network state check fails, the state becomes DisConnectState and nothing is sent.
        if (!NetworkManager.Instance.networkStateManager.CheckNetworkState())
        {
            NetworkManager.Instance.networkStateManager.DoChangeState(NetworkState.DisConnectState);
            return;
        }
        NetworkManager.Instance.networkStateManager.DoChangeState(NetworkState.SendState);
        // Only size bytes from the start of buffer are written. A null buffer, a size of zero or
        // an unconnected client sends nothing.
        if (connector != null && connector.Connected && buffer != null && size > 0)
        {
            try
            {
                if (netStream == null)
                {
                    netStream = connector.GetStream();
                }
                if (netStream.CanWrite)
                {
                    if (isAsyn)
                    {
                        // The stream is passed as the state object so SendCallback can call
                        // EndWrite on it. EndWrite completes the write and raises any send error
                        // there rather than here.
                        netStream.BeginWrite(buffer, 0, size, SendCallback, netStream);
                    }
                    else
                    {
                        netStream.Write(buffer, 0, size);
                    }
                }
                else
                {
                    GameDebug.Log("You cannot write data to this stream.");
                }
            }
            catch (SocketException ex)
            {
                NetworkManager.Instance.networkStateManager.DoChangeState(ex.SocketErrorCode);
            }
            catch (System.IO.IOException ex)
            {
                GameDebug.Log("Failed to send error." + ex);
                NetworkManager.Instance.networkStateManager.DoChangeState(NetworkState.DisConnectState);
            }
            catch (Exception ex)
            {
                GameDebug.Log("Failed to send error." + ex);
            }
        }
    }

    /// <summary>
    /// 发送结束回调
    /// </summary>
    /// <param name="ar"></param>
    private void SendCallback(IAsyncResult ar)
    {
        try
        {
            NetworkStream clientStream = (NetworkStream)ar.AsyncState;

            // Any failure of the asynchronous write surfaces here and is routed to the same state
            // changes as the synchronous path.
            clientStream.EndWrite(ar);

            GameDebug.Log("Tcp data send success!");
        }
        catch (SocketException ex)
        {
            NetworkManager.Instance.networkStateManager.DoChangeState(ex.SocketErrorCode);
        }
        catch (System.IO.IOException ex)
        {
            GameDebug.Log("Failed to send error." + ex);
            NetworkManager.Instance.networkStateManager.DoChangeState(NetworkState.DisConnectState);
        }
        catch (Exception ex)
        {
            GameDebug.Log("Send exception:" + ex.ToString());
        }
    }

    /// <summary>
    /// 关闭客户端
    /// </summary>
    public void Close()
    {
        if (connector != null && connector.Connected)
        {
            connector.Close();
        }
        if (netStream != null)
        {
            netStream.Dispose();
        }
        // Both references are nulled so that IsConnected reports false and the next Connect
        // creates a fresh TcpClient.
        connector = null;
        netStream = null;
    }

    /// <summary>
    /// 销毁链接
    /// </summary>
    public void Destroy()
    {
        readBuffer = null;
    }

    public bool IsConnected()
    {
        return connector != null ? connector.Connected : false;
    }

    /// <summary>
    /// Sizes the buffer by the source's full Length, reads from the source's current position, and
    /// writes only as many bytes as Read returned.
    /// </summary>
    public static void CopyTo(Stream srcMemory, Stream destMemory)
    {
        byte[] bytes = new byte[srcMemory.Length];
        int readLen = srcMemory.Read(bytes, 0, (int)srcMemory.Length);
        destMemory.Write(bytes, 0, readLen);
    }

    /// <summary>
    /// Shows the wait prefab when active is true and removes it otherwise. It does nothing while no
    /// NetworkTimeOutManager instance is found.
    /// </summary>
    void Screensaver(bool active)
    {
        if (active)
        {
            if (NetworkTimeOutManager.GetInstance())
                NetworkTimeOutManager.GetInstance().InstantiateWaitPrefab();
        }
        else
        {
            if (NetworkTimeOutManager.GetInstance())
                NetworkTimeOutManager.GetInstance().DestroyPrefab();
        }
    }
}
