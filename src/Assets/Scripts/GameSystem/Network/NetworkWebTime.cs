/*
 * Fetches network time by trying the servers in TimeServerTable on TCP port 13, one after another.
 * GetNetTime starts an asynchronous connect for each server and waits at most one second on
 * TimeoutObject. Callback runs off the calling thread: it finishes the connect, reads one reply,
 * parses it into dt, sets IsConnectionSuccessful and signals the event. The two methods share
 * client, ip, dt, bytes and the success flag.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Threading;
using System;
using System.Collections.Generic;



public class NetworkWebTime : BaseSingletonClass<NetworkWebTime>
{

    public event System.Action<bool> ResultCallback;

    public Dictionary<string, string> TimeServerTable = new Dictionary<string, string>() {
      {"time-a.timefreq.bldrdoc.gov","132.163.4.101"},
      {"time-c.timefreq.bldrdoc.gov","132.163.4.103"},
      {"time-b.timefreq.bldrdoc.gov","132.163.4.102"}
    };

    int port = 13;
    NetworkStream ns;
    public DateTime dt;
    byte[] bytes = new byte[1024];
    TcpClient client;

    private ManualResetEvent TimeoutObject = new ManualResetEvent(false);
    string ip;
    bool IsConnectionSuccessful;

    /// <summary>
    /// Only raises ResultCallback with true; a handler must be subscribed first, since the event is
    /// raised without a null check.
    /// </summary>
    public void Start()
    {
        ResultCallback(true);
    }

    void GetNetTime()
    {
        int index = 0;
        List<string> keys = new List<string>(TimeServerTable.Keys);
        // Example with three servers: if the first times out after 1000 ms and the second connects
        // and replies, index stops at 1. If all fail, the loop ends with index 3 and client null.
        while (index < TimeServerTable.Count)
        {
            // Reset the state of the ManualResetEvent object to nonsignaled,
            // causing threads to block
            TimeoutObject.Reset();
            // Populate the global TcpClient object with a new instance
            client = new TcpClient();
            ip = TimeServerTable[keys[index]];
            client.BeginConnect(ip, port, new AsyncCallback(Callback), client);
            // Wait for signal
           
            if (TimeoutObject.WaitOne(1000, false))
            {
                if (IsConnectionSuccessful == true)
                {
                    break;
                }
                else
                {
                    client.Close();
                    client = null;
                    index++;
                }               
            }
            else
            {
                client.Close();
                client = null;
                index++;
                UnityEngine.Debug.LogError("超时");
            }
        }
    }

    private void Callback(IAsyncResult ar)
    {
        try
        {
            IsConnectionSuccessful = false;
            TcpClient tcpc = ar.AsyncState as TcpClient;
            if (tcpc != null)
            {
                tcpc.EndConnect(ar);
                // Set the flag that indicates that the socket was successfully opened
                IsConnectionSuccessful = true;



                #region Read timestamped packet provided by the server.
                int bytesRead = 0;
                ns = tcpc.GetStream();
                bytesRead = ns.Read(bytes, 0, bytes.Length);
                ns.Dispose();
                ns.Close();
                tcpc.Close();
                tcpc = null;
                #endregion
                // The reply is split on spaces, and fields 1 and 2 are parsed as date and time,
                // then shifted by 8 hours; fewer than three fields give a fixed fallback date and
                // a failed result.
                char[] charSeparators = new char[] { ' ' };
                // Make sure we have a valid server response and time before using it
                dt = new DateTime();
                string response = System.Text.Encoding.ASCII.GetString(bytes, 0, bytesRead);
                string[] result = response.Split(charSeparators);
                if (result.Length >= 3)
                {
                    dt = DateTime.Parse(result[1] + " " + result[2]);
                    dt = dt.AddHours(8);
                }
                else
                {
                    dt = DateTime.Parse("1989-1-1");
                    IsConnectionSuccessful = false;
                }

            }
        }
        catch (Exception e)
        {
            IsConnectionSuccessful = false;
        }
        finally
        {
            // Set runs in finally, so GetNetTime wakes before its one-second limit even when the
            // connect or the parse throws.
            TimeoutObject.Set();
            UnityEngine.Debug.LogError(string.Format("当前{0}连接:成功", ip));

        }
        UnityEngine.Debug.LogError("当前系统时间"+ dt);
    }
}
