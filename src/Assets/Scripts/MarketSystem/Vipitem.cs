/*
 * Keeps the monthly-card VIP state in static fields and runs its buy and daily-reward network
 * flows. Clicking a Vipitem opens a two-choice tips window, and its callback sends the buy
 * request. BuyVipReply then sets IsVip, resets hasGetAward and sets dayLeft to 30. GetTaskObj
 * presents the same static state as a task entry. SendGetVIPReward asks the server for the daily
 * reward, and that reply stores the new diamond total. Both replies fire TASK_UPDATE so that task
 * views read GetTaskObj again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vipitem : MonoBehaviour
{

    public UILabel price ;
    public UISprite icon;
    public GameObject buyButton;
    public GameObject isVipBuy;

    public int cost;
    /// <summary>
    /// Days of VIP left, which the task description shows. It is set to 30 on a successful buy.
    /// </summary>
    public static int dayLeft;
    /// <summary>
    /// Set true when a reward reply succeeds and false after a new purchase. Because it is static,
    /// every instance shares it.
    /// </summary>
    public static bool hasGetAward;

    public static bool isVip = false;

    public static bool IsVip
    {
        get { return Vipitem.isVip; }
        set { Vipitem.isVip = value; }
    }

    /// <summary>
    /// A single TaskObj shared across calls. GetTaskObj builds it once, then on each call only
    /// refreshes its text, reward and progress.
    /// </summary>
    static TaskObj taskObj;
    /// <summary>
    /// Diamond total from the last successful reward reply. UpdateCurrentDiamondNumber copies it
    /// into the bag.
    /// </summary>
    static int diamondCount = 0;
    /// <summary>
    /// Makes sure the reward reply handler is registered only once, on the first SendGetVIPReward
    /// call.
    /// </summary>
    static bool isAddMsgReceiver;

    public static TaskObj GetTaskObj()
    {
        if (taskObj == null)
        {
            taskObj = new TaskObj();
            taskObj.type = PKGMETA.TASK_TYPE.MONTHLY_DIAMONDS;
            taskObj.name = "月卡";
            taskObj.icon = "item_icon_month";
            taskObj.maxProgress = 1;
            taskObj.isVipReward = true;
        }

        // While VIP, progress 1 of maxProgress 1 marks the reward as available and the description
        // includes dayLeft. Otherwise progress is 0.
        if (IsVip)
        {
            taskObj.descripe = string.Format("每天领取100钻石,剩余{0}天",dayLeft);
            taskObj.rewardDes = new string[] { "item_icon_01", "100" };
            taskObj.curProgress = 1;
        }
        else
        {
            taskObj.descripe = "购买月卡每天领取100钻石";
            taskObj.rewardDes = new string[] { "item_icon_01", "100" };
            taskObj.curProgress = 0;
        }
        return taskObj;
    }

    public static void SendGetVIPReward()
    {
        if (!isAddMsgReceiver)
        {
            NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.SC_MSG_ID.S_C_GET_MONTHLY_DIAMOND_RSP, GetVipRewardReply);
            isAddMsgReceiver = true;
        }

        // The shared send package is reused: its header id and body are overwritten before
        // SendPackage. If the package is null no request goes out, although the handler is already
        // registered.
        PKGMETA.CSPkg package = NetworkManager.Instance.sendPkg;
        if (package != null)
        {
            package.stHead.wMsgID = (ushort)PKGMETA.CS_MSG_ID.C_S_GET_MONTHLY_DIAMOND_REQ;
            package.stBody.stGetMonthlyDiamondReq = new PKGMETA.CS_PKG_GET_MONTHLY_DIAMOND_REQ();
            NetworkManager.Instance.SendPackage();
            GameDebug.Log("get vip");
        }
    }

    private static void UpdateCurrentDiamondNumber()
    {
        PlayerCharacters.Instance.PlayerBag.RoleDiamond = (uint)diamondCount;
    }
    /// <summary>
    /// Returns true only when iRet is success. A failed reply changes no state and shows nothing.
    /// </summary>
    private static bool GetVipRewardReply(PKGMETA.SCPkg pkg)
    {
        PKGMETA.SC_PKG_GET_MONTHLY_DIAMOND_RSP rsp = pkg.stBody.stGetMonthlyDiamondRsp;
        if (rsp.iRet == (int)PKGMETA.ErrorCode.ERR_SUCCESS)
        {
            hasGetAward = true;
            TipsWindow.LotteryTipArgs tempArg = new TipsWindow.LotteryTipArgs();
            Dictionary<PKGMETA.ITEM_TYPE, KeyValuePair<string, string>> values = new Dictionary<PKGMETA.ITEM_TYPE, KeyValuePair<string, string>>();
            values.Add(PKGMETA.ITEM_TYPE.DIAMOND, new KeyValuePair<string, string>("mission_icon_02", "100"));
            tempArg.title = Localization.Get("GetAward");
            tempArg.values = values;
            tempArg.fxType = (int)TipsWindow.fxType.lotteryFx;
            // UpdateCurrentDiamondNumber is handed to the lottery tips window rather than called
            // here. diamondCount is assigned from the reply after this call.
            EventManager.InvokeEventDelegate("INIT_LOTTERYTIPS", tempArg, UpdateCurrentDiamondNumber);
            diamondCount = rsp.iCurDiamondNum;
            EventManager.InvokeEventDelegate("TASK_UPDATE", null);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Each instance registers its own buy reply handler and removes it in OnDestroy, so a buy
    /// reply reaches every live Vipitem.
    /// </summary>
    void Start()
    {
        NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.SC_MSG_ID.S_C_BUY_MONTHLY_DIAMOND_RSP, BuyVipReply);
    }

    void OnDestroy()
    {
        NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.SC_MSG_ID.S_C_BUY_MONTHLY_DIAMOND_RSP, BuyVipReply);
    }

    public void Click()
    {
        // When already VIP the click does nothing, so the card cannot be bought again from here.
        if (isVip)
        {
            return;
        }
        
        TipsWindow.TipWindowArgs tempArg = new TipsWindow.TipWindowArgs();
        tempArg.title = Localization.Get("BuyVip");
        // ReadyTobuyWindowOkClick is passed as the first callback of the double-choice window.
        // Nothing is sent until that callback runs.
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tempArg, (int)TipsWindow.Type.DOUBLECHOICE,ReadyTobuyWindowOkClick,null);
    }

    public void ReadyTobuyWindowOkClick()
    {
        PKGMETA.CSPkg package = NetworkManager.Instance.sendPkg;
        if (package != null)
        {
            package.stHead.wMsgID = (ushort)PKGMETA.CS_MSG_ID.C_S_BUY_MONTHLY_DIAMOND_REQ;
            package.stBody.stBuyMonthlyDiamondReq = new PKGMETA.CS_PKG_BUY_MONTHLY_DIAMOND_REQ();
            NetworkManager.Instance.SendPackage();
            GameDebug.Log("buy vip");
        }
    }

    bool BuyVipReply(PKGMETA.SCPkg pkg)
    {
        PKGMETA.SC_PKG_BUY_MONTHLY_DIAMOND_RSP rsp = pkg.stBody.stBuyMonthlyDiamondRsp;
        if (rsp.iRet == (int)PKGMETA.ErrorCode.ERR_SUCCESS)
        {
            // The null checks let the reply update the static state even when these UI objects are
            // not assigned.
            if (buyButton != null)
            {
                buyButton.SetActive(false);
            }
            if (isVipBuy != null)
            {
                isVipBuy.SetActive(true);
            }

            IsVip = true;
            hasGetAward = false;
            dayLeft = 30;
            // Fired after IsVip and dayLeft change, so a task view that rebuilds from GetTaskObj
            // sees the new description and progress 1.
            EventManager.InvokeEventDelegate("TASK_UPDATE", null);
            TipsWindow.TipWindowArgs tempArg = new TipsWindow.TipWindowArgs();
            tempArg.title = Localization.Get("BuySuccess");
            tempArg.fxType = (int)TipsWindow.fxType.moneyFx;
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tempArg, (int)TipsWindow.Type.CLOSE_TIPTIME);
            return true;
        }
        return false;
    }
}
