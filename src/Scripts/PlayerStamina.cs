using System;
using PKGMETA;
using UnityEngine;
using DeviceInfo;

//this class process the player stamina data
public class PlayerStamina
{
    public const int maxstamina = 1004;
    public ulong ullUin = 0;

    private bool noStaminaLeft = false;//if the value is true you are banned to enter the game
    private bool canEnterGame = false;//if the value is true you could enter the game with the stamina
    private bool enableView = false;//if the value is true means you could freely get the stamina from server
    //stamina query refresh times
    private int minView = 0;
    public static int autoQueryMax = 100;
    public static int queryTimePerMin = 5;
    private int secView = 0;
    private int staminaData = 0;

    //client side delete succeed msg handler
    public System.Action<bool> staminaDeleted;

    public const int NO_STAMNIA_LEFT = -1;
    private int staminaCurrentUse = NO_STAMNIA_LEFT;
    private bool isServerReply = false;

    private float currentTime;//using to calc staminadata auto refresh
    private float gameTime;

    public bool NoStaminaLeft { get { return noStaminaLeft; } }
    public bool CanEnterGame { get { return canEnterGame; } }
    public bool EnableView { get { return enableView; } }
    public bool IsServerRely { 
        get 
        { 
            return isServerReply; 
        }
        set 
        {
            isServerReply = value;
        }
    }
    
    public int MinView { get { return minView; } }
    public int SecView { get { return secView; } }
    public int StaminaData { get { return staminaData; } }

    public void Setstamina(int p_stamina)
    {
        staminaData = p_stamina;
        EventManager.InvokeEventDelegate("MAIN_MENU_STAMINA_UPDATE");
    }
    public int StaminaCurrentUse { get { return staminaCurrentUse; } }

    private bool waitServer = true;

    public PlayerStamina()
    {
        gameTime = Time.realtimeSinceStartup;
        MessageRecvInit();
    }

    public void Clean()
    {
        ullUin = 0;
        noStaminaLeft = false;
        canEnterGame = false;
        enableView = false;
        minView = 0;
        secView = 0;
        staminaData = 0;
        currentTime = 0;
        staminaDeleted = null;

        // After Clean no stamina replies are handled until MessageRecvInit is called again;
        // gameTime is not reset.
        NetworkManager.Instance.RemoveMsgReceiver((int)PKGMETA.SC_Item.SC_PKG_HP_DEL_RSP, StaminaDelReply);
        NetworkManager.Instance.RemoveMsgReceiver((int)PKGMETA.SC_Item.SC_PKG_HP_QUERY_RSP, StaminaQueryReply);
    }

    public void MessageRecvInit()
    {
        NetworkManager.Instance.AddMsgReceiver((int)PKGMETA.SC_Item.SC_PKG_HP_DEL_RSP, StaminaDelReply);
        NetworkManager.Instance.AddMsgReceiver((int)PKGMETA.SC_Item.SC_PKG_HP_QUERY_RSP, StaminaQueryReply);
    }

    /// <summary>
    /// attention::::before call this function make sure that the stamina is enought for level
    /// this function will automatic update the staminaData when stamina is enough
    /// when the stamina is enough call this function will decrease the stamina by the specific value
    /// </summary>
    public void BeginCount(int number = 1, NetworkTimeOutManager.TimeoutMessage message = null)
    {
        if (staminaData == autoQueryMax)
        {
            // At the cap the countdown in TickUpdate is paused until a successful delete reply
            // sets waitServer back to true.
            waitServer = false;
        }
        // Snapshot taken before the request; staminaData itself changes only when the server
        // replies.
        staminaCurrentUse = staminaData;
        canEnterGame = false;
        //if we begin the stamina count there should be a net communication 
        //the count will depends on the return value of the communication
        SendStaminaDel(number, message);
        if (staminaData == autoQueryMax)
        {
            // Starting from full, the regeneration countdown restarts from zero.
            currentTime = 0;
        }
        if (staminaData < 0) {
            noStaminaLeft = true;
            staminaData = 0;
        }
    }

    internal bool StaminaQueryReply(PKGMETA.SCPkg pkg)
    {
        staminaData = pkg.stBody.stHPQueryRSP.iHPLeft;
        EventManager.InvokeEventDelegate("MAIN_MENU_STAMINA_UPDATE");
        GameDebug.Log("pkg.stBody.stHPQueryRSP.dwHPLeft:" + pkg.stBody.stHPQueryRSP.iHPLeft);
        return true;
    }

    internal bool StaminaDelReply(PKGMETA.SCPkg pkg)
    {
        //for consistant sake, always set stamina data from server
        staminaData = pkg.stBody.stHPDelRsp.iHPLeftAfterDel;
        isServerReply = true;
        if (pkg.stBody.stHPDelRsp.iRet != (int)ERROR_CODE.ERR_SUCCESS)
        {
            //提醒客户端更新体力
            try
            {
                EventManager.InvokeEventDelegate("MAIN_MENU_STAMINA_UPDATE");
            }
            catch (Exception e) {
                GameDebug.LogWarning(e);
            }
            
            //if the delete failed we won't allow the player to begin game
            canEnterGame = false;

            //we also inform the view that the stamina is deleted and it retturn false
            if (staminaDeleted != null)
            {
                staminaDeleted(false);
            }
            // An out-of-range result is expected and is not logged; any other failure code is.
            if (pkg.stBody.stHPDelRsp.iRet != (int)ERROR_CODE.ERR_NUMBER_OUT_OF_RANGE)
            {
                GameDebug.Log("Invalid Stamina Delete result " + (ERROR_CODE)pkg.stBody.stHPDelRsp.iRet);
            }
            return false;
        }
        //if the delete successed we allow the player to get in the game
        canEnterGame = true;

        waitServer = true;
        //if delete successed inform the player to enter the game and the stamina count start
        if (staminaDeleted != null)
        {           
            staminaDeleted(true);                      
                       
        }
        EventManager.InvokeEventDelegate("MAIN_MENU_STAMINA_UPDATE");
        GameDebug.Log("pkg.stBody.stHPDelRsp.iHPLeftAfterDel" + pkg.stBody.stHPDelRsp.iHPLeftAfterDel);
        return true;
    }

    /// <summary>
    /// tick this function
    /// </summary>
    public void TickUpdate()
    {
        //use the gameTime
        float tempTime = Time.realtimeSinceStartup - gameTime;
        gameTime = Time.realtimeSinceStartup;
        
        if (staminaData < autoQueryMax && waitServer)
        {
            enableView = true;
            currentTime += tempTime;
            if (enableView)
            {
                // With queryTimePerMin 5 and currentTime 61 seconds this shows 3 minutes 58
                // seconds remaining.
                minView = queryTimePerMin - ((int)currentTime) / 60 - 1;
                secView = 59 - ((int)currentTime) % 60;
            }
            if (currentTime >= queryTimePerMin * 60)
            {
                AutoQuery();
                // Any fraction past the full period is dropped when the timer resets.
                currentTime = 0;
            }
        }
        else
        {
            minView = 0;
            secView = 0;
        }
    }

    public void SendstaminaQuery(uint queryNum)
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
            pkg.stHead.wMsgID = (ushort)CS_Item.CS_PKG_HP_QUERY_REQ;
            pkg.stBody.stHPQueryReq = new PKGMETA.CS_PKG_HP_QUERY_REQ();
            pkg.stBody.stHPQueryReq.ullUin = ullUin;
            NetworkManager.Instance.SendPackage();
        }
    }

    private void SendStaminaDel(int delNum, NetworkTimeOutManager.TimeoutMessage message)
    {
        CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
            pkg.stHead.wMsgID = (ushort)CS_Item.CS_PKG_HP_DEL_REQ;
            pkg.stBody.stHPDelReq = new PKGMETA.CS_PKG_HP_DEL_REQ();
            pkg.stBody.stHPDelReq.iHPDelNum = delNum;
            NetworkManager.Instance.SendPackage(message);
        }
    }

    //if the stamina is full there is no auto refresh function
    private void AutoQuery()
    {
        if (staminaData < autoQueryMax)
        {
            SendstaminaQuery(1);
            enableView = true;
        }
        else if (staminaData == autoQueryMax)
        {
            enableView = false;
            staminaData = autoQueryMax;
        }
    }

    internal void SetLastSpentTime(uint p)
    {
        // p is elapsed seconds; with a 300 second period, p 700 keeps 100 seconds toward the next
        // point and adds 2 points.
        currentTime = p % (queryTimePerMin * 60);

        //if the stamina is already full
        if (staminaData > autoQueryMax)
        {
            return;
        }

        staminaData += (int)p / (queryTimePerMin * 60);

        //no over counting the auto refresh stamina
        if (staminaData > autoQueryMax)
        {
            staminaData = autoQueryMax;
        }
    }

    private bool BuyStaminaReply(PKGMETA.SCPkg pkg)
    {
        if (pkg.stBody.stBuyHPRsp.iRet == (int)ERROR_CODE.ERR_SUCCESS)
        {
            staminaData = (int)pkg.stBody.stBuyHPRsp.dwCurHP;
            return true;
        }
        return false;
    }
}
