/*
 * Tracks the connection state for NetworkManager and reacts to each change. DoChangeState records
 * the new state and queues, through Loom.QueueOnMainThread, the previous state's exit handler, the
 * built-in SpecialHandler and the handlers registered for the new state, in that order.
 * SpecialHandler turns error states into tip windows that mostly lead back to the Start scene.
 * After a successful login, it turns a disconnect into ReconnectNetwork instead. Reconnection
 * sends a request and waits for message 1010, whose reply ReConnectReply, registered in the
 * constructor, maps to ReconnectSuccess or ReconnectFail and reports through reconnectAction.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;

using PKGMETA;
using UnityEngine.SceneManagement;

public class NetworkStateManager
{
    public enum StateHandlerMode
    {
        EnterState,
        ExitState,
    }

    /// <summary>
    /// Called with true on a successful reconnect reply and with false on each failure path; may be
    /// null.
    /// </summary>
    internal System.Action<bool> reconnectAction;

    NetworkManager owner;
 
    /// <summary>
    /// previousState selects the exit handler on the next change; both fields start at the enum's
    /// default value.
    /// </summary>
    NetworkState previousState;
    NetworkState currentState;


    

    Dictionary<NetworkState, System.Action> enterStateHandler = new Dictionary<NetworkState, System.Action> ();
    Dictionary<NetworkState, System.Action> exitStateHandler = new Dictionary<NetworkState, System.Action> ();

    public NetworkStateManager(NetworkManager networkManager)
    {
        owner = networkManager;
        owner.AddMsgReceiver(1010, ReConnectReply);
    }

    /// <summary>
    /// Handlers for one state combine into a single multicast delegate; RemoveStateHandler drops
    /// the key when the last one is removed.
    /// </summary>
    public void RegisterStateHandler(NetworkState state, System.Action handler)
    {
        if (enterStateHandler.ContainsKey(state))
        {
            enterStateHandler[state] += handler;
        }
        else
        {
            enterStateHandler.Add(state, handler);
        } 
    }
    public void RemoveStateHandler(NetworkState state, System.Action handler)
    {
        if (enterStateHandler.ContainsKey(state))
        {
            enterStateHandler[state] -= handler;
            if (enterStateHandler[state] == null)
            {
                enterStateHandler.Remove(state);
            }
        }
        else
        {
            
        } 
    }
    public NetworkState CurrentState
    {
        get {
            return currentState;
        }
    }
	/// <summary>
	/// Only DisConnectState counts as down; error states such as NetworkDataError or ReconnectFail
	/// still return true.
	/// </summary>
	public bool CheckNetworkState()
	{
		return currentState != NetworkState.DisConnectState;
	}
    /// <summary>
    /// currentState is set before anything is queued, and the queued SpecialHandler reads it when
    /// it runs, so if another change happens first it acts on the newer state. The enter handler
    /// delegate, by contrast, is captured at queue time.
    /// </summary>
    public void DoChangeState(NetworkState state)
    {
        currentState = state;
        if (exitStateHandler.ContainsKey(previousState))
        {
            Loom.QueueOnMainThread(exitStateHandler[previousState]);
        }
        Loom.QueueOnMainThread(SpecialHandler);
        if (enterStateHandler.ContainsKey(currentState))
        {
            Loom.QueueOnMainThread(enterStateHandler[currentState]);
        }
        previousState = currentState;

    }
    
    /// <summary>
    /// Success leaves the state unchanged; Disconnecting and every error not listed map to
    /// DisConnectState.
    /// </summary>
    public void DoChangeState(SocketError error)
    {
        switch(error)
        {
            case SocketError.Success :               
                break;
            case SocketError.Disconnecting :
                DoChangeState(NetworkState.DisConnectState);
                break;
            case SocketError.TimedOut :
                DoChangeState(NetworkState.CommunicateTimeOut);
                break;
            case SocketError.ConnectionRefused :
                DoChangeState(NetworkState.ConnectionRefusedState);
                break;
            default :
                DoChangeState(NetworkState.DisConnectState);
                break;
        }
        GameDebug.Log("<color=blue> Network error = </color>"+ error);
    }

    /// <summary>
    /// Runs on each state change. ReconnectState and ReconnectSuccess only show an information tip,
    /// while the error states show a tip whose button returns to the Start scene.
    /// </summary>
    void SpecialHandler ()
    {
        if (currentState == NetworkState.ReconnectState || currentState == NetworkState.ReconnectSuccess)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = NetworkManager.Instance.networkInfo[currentState];
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, (int)EventManager.TipsMode.SingleButton);
        }
        else if (currentState == NetworkState.DisConnectState)
        {
            // Before login completes, a disconnect is final; after login, the manager reconnects
            // without asking.
            if(LoginLogic.Instance.CurrentState != LoginLogic.LoginProcessState.LoginSuccess)
            {
                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.title = NetworkManager.Instance.networkInfo[currentState];
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, (int)EventManager.TipsMode.SingleButton, BackToStartLevel);
                return;
            }
            ReconnectNetwork();
        }
        else if (currentState == NetworkState.NetworkDataError)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = NetworkManager.Instance.networkInfo[currentState];
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, (int)EventManager.TipsMode.SingleButton, BackToStartLevel);
        }
        else if (currentState == NetworkState.ConnectionRefusedState)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = NetworkManager.Instance.networkInfo[NetworkState.ConnectionRefusedState];
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, (int)EventManager.TipsMode.SingleButton, BackToStartLevel);
        }
        else if (currentState == NetworkState.CommunicateTimeOut)
        {
            // A timeout reuses the disconnect text.
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = NetworkManager.Instance.networkInfo[NetworkState.DisConnectState];
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, (int)EventManager.TipsMode.SingleButton, BackToStartLevel);
        }
        else if (currentState == NetworkState.ReconnectFail)
        {
            // Two buttons: retry through ReconnectNetwork, or give up with BackToStartLevel.
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = NetworkManager.Instance.networkInfo[NetworkState.DisConnectState];
            args.priority = TipsWindow.TipsWindowPriority.Priority_High;
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, (int)EventManager.TipsMode.NormalButtons, ReconnectNetwork, BackToStartLevel);
        }
    }

    /// <summary>
    /// Setting DisConnectState makes the queued SpecialHandler start another reconnect if login
    /// succeeded, or show the return-to-Start tip otherwise.
    /// </summary>
    public void ReconnectFail ()
    {
        DoChangeState(NetworkState.DisConnectState);
    }

    /// <summary>
    /// Closes and reopens the socket to the game server address held by LoginLogic. Unless login
    /// state is None, it then either reports failure, when the state is still DisConnectState, or
    /// sends a reconnect request.
    /// </summary>
    public void ReconnectNetwork ()
    {
        string ip = LoginLogic.Instance.gameServerIP;
        int port = LoginLogic.Instance.gameServerPort;
        owner.CloseSocket();
        owner.Connect(ip.Trim(), port);

        if (LoginLogic.Instance.CurrentState == LoginLogic.LoginProcessState.None)
        {
            return;
        }
        if (currentState == NetworkState.DisConnectState)
        {
            DoChangeState(NetworkState.ReconnectFail);
            if (reconnectAction != null)
            {
                reconnectAction(false);
            }
        }
        else
        {
            // The wait targets reply 1010, which ReConnectReply handles. If this becomes
            // NetworkManager's pending wait, a waitEnableTime of 0 shows the indicator on the next
            // Update, and after 50 seconds without the reply a retry-or-leave tip appears.
            NetworkTimeOutManager.TimeoutMessage timeoutMessage = new NetworkTimeOutManager.TimeoutMessage();
            timeoutMessage.receiveMessageId = 1010;
            timeoutMessage.waitEnableTime = 0f;
            timeoutMessage.maxWaitTime = 50f;
            timeoutMessage.receiveTimeOut = () =>
            {
                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.priority = TipsWindow.TipsWindowPriority.Priority_High;
                args.title = NetworkManager.Instance.networkInfo[NetworkState.DisConnectState];
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, (int)EventManager.TipsMode.NormalButtons, ReconnectNetwork, BackToStartLevel);
            };
            PlayerCharacters.Instance.SendReconnectREQ(timeoutMessage);
        }

        
    }

    /// <summary>
    /// Logs out, resets login, destroys the DataManager object at once, restores Time.timeScale to
    /// 1 and loads the Start scene asynchronously.
    /// </summary>
    public void BackToStartLevel()
    {
        LoginLogic.Instance.Logout();       
        LoginLogic.Instance.ResetLoginState();
        if (DataManager.GetInstance())
        {
            GameObject.DestroyImmediate(DataManager.GetInstance().gameObject);
        }

        Time.timeScale = 1;
        SceneManager.LoadSceneAsync("Start");
    }

    /// <summary>
    /// Reply handler for message 1010. Error 0 means success and returns true. Error -67 shows the
    /// ReconnectPlayerNotExist tip and leads to the Start scene without changing state. Any other
    /// code sets ReconnectFail, whose tip offers a retry.
    /// </summary>
    bool ReConnectReply(SCPkg pkg)
    {
       
        if (pkg.stBody.stReconnectRsp.iErrNo == 0)
        {
           
            DoChangeState(NetworkState.ReconnectSuccess);
            if (reconnectAction != null)
            {
                reconnectAction(true);
            }
            return true;
        }
        else if (pkg.stBody.stReconnectRsp.iErrNo == -67)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("ReconnectPlayerNotExist");
            args.priority = TipsWindow.TipsWindowPriority.Priority_High;
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, (int)EventManager.TipsMode.SingleButton, BackToStartLevel);
            if (reconnectAction != null)
            {
                reconnectAction(false);
            }

        }
        else
        {
            DoChangeState(NetworkState.ReconnectFail);
            if (reconnectAction != null)
            {
                reconnectAction(false);
            }
        }
        return false;
    }
    
}
