/*
 * Binds the device to an account chosen by the player. It listens for the bind reply between Awake
 * and OnDestroy. OnClickBind checks the form and stops at the first failure with a tip. NetBindReq
 * fills the network manager's shared send package. NetBindAck turns the result code into a tip,
 * and a success tip closes the panel when confirmed.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using SocialPlatform;
using PKGMETA;

public class AccountBind : MonoBehaviour
{
	public UIInput Account;

	public UIInput Password;

	public UIInput ConfirmPwd;

	public UIInput Mail;

	private static System.Action mn;
	void Awake()
	{
		NetworkManager.Instance.AddMsgReceiver(CS_CMD_ID.CS_CMD_ACCOUNT_BIND, NetBindAck);
	}

	void OnDestroy()
	{
		NetworkManager.Instance.RemoveMsgReceiver(CS_CMD_ID.CS_CMD_ACCOUNT_BIND, NetBindAck);
	}

    public void OnClickBind()
    {
        // Accepts 6 to 20 letters, digits or underscores; the same rule is applied to the
        // password. For example, "abc_12" passes, while "abc" and "ab-cdef" fail.
        Regex reg = new Regex("^[a-zA-Z0-9_]{6,20}$");
        if (string.IsNullOrEmpty(Account.value) || !reg.IsMatch(Account.value))
        {

            var args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("AccountErr");
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, TipsWindow.BtnFlag.BTN_CONFIRM, null,null);
            return;
        }
        if (string.IsNullOrEmpty(Password.value) || !reg.IsMatch(Password.value))
        {
            var args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("PwdErr2");
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, TipsWindow.BtnFlag.BTN_CONFIRM, null,null);
            return;
        }
        // Checked after both format checks, so each click shows at most one error tip.
        if (Password.value != ConfirmPwd.value)
        {
            var args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("PwdErr1");
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, TipsWindow.BtnFlag.BTN_CONFIRM, null,null);
            return;
        }

        NetBindReq();
    }

	void NetBindReq()
	{
		// Reuses the manager's single send package, overwriting its header message ID and body on
		// each request.
		CSPkg pkg = NetworkManager.Instance.sendPkg;
		if (pkg == null)
		{
			SocialPlatform.Logger.e("Network manager's sendPkg pointer is null!");
			return;
		}
		pkg.stHead.wMsgID = (ushort)CS_CMD_ID.CS_CMD_TGP_ACCOUNT_BIND;

		pkg.stBody.stAccBindReq = new CS_PKG_ACCOUNT_BIND_REQ();
		pkg.stBody.stAccBindReq.szAccName = System.Text.Encoding.UTF8.GetBytes(Account.value);
		// PlayerPrefs.GetString returns an empty string when no "UUID" key is stored.
		pkg.stBody.stAccBindReq.szImei = System.Text.Encoding.UTF8.GetBytes(PlayerPrefs.GetString("UUID"));
		pkg.stBody.stAccBindReq.szPass = System.Text.Encoding.UTF8.GetBytes(Password.value);
        pkg.stBody.stAccBindReq.szMailAddr = System.Text.Encoding.UTF8.GetBytes(Mail.value);
		NetworkManager.Instance.SendPackage(null);
	}

	/// <summary>
	/// Two specific negative codes each show a fixed tip; any other negative code fails silently.
	/// Every failure returns false.
	/// </summary>
	bool NetBindAck(SCPkg pkg)
	{
		SC_PKG_ACCOUNT_BIND_RSP ack = pkg.stBody.stAccBindRsp;
		if(ack.iRet == -87)
		{
			TipsWindow.TipWindowArgs arg = new TipsWindow.TipWindowArgs ();
			arg.title = "账号已经绑定！";
			EventManager.InvokeEventDelegate ("INIT_TIPSWINDOW", arg, TipsWindow.BtnFlag.BTN_CONFIRM, null,null);
			return false;
		}
        else if (ack.iRet == -86)
		{
			TipsWindow.TipWindowArgs arg = new TipsWindow.TipWindowArgs ();
			arg.title = "账户已存在！";
			EventManager.InvokeEventDelegate ("INIT_TIPSWINDOW", arg, TipsWindow.BtnFlag.BTN_CONFIRM, null,null);
			return false;
		}
		else if(ack.iRet < 0)
		{
			return false;
		}
        TipsWindow.TipWindowArgs arg1 = new TipsWindow.TipWindowArgs();
        arg1.title = "账号绑定成功！";
        // The panel is popped only when the player confirms the success tip.
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", arg1, TipsWindow.BtnFlag.BTN_CONFIRM, ()=>{MenuController.GetInstance().PopPanel(); }, null);
        

		return true;
	}

}
