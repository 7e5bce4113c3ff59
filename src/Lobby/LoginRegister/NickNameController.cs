/*
 * Runs the nickname step of account setup. When enabled, it either proposes a random name from the
 * word-library table for the player to edit, or, when the nickname option is off, hides the input
 * and submits the existing role name at once. OnClickOK rejects empty names and names containing
 * any forbidden-table entry. NetChangeNickNameReq then sends message 1255 and records the name in
 * sentName. The reply comes back as message 1256, whose handler is registered from Awake to
 * OnDestroy. On success, NetChangeNickNameAck passes sentName to any nickNameChanged listener and
 * shows the tutorial object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using OvRes;

public class NickNameController :MonoBehaviour
{
    public UIInput NickName;
    public GameObject nickNameObj;
    public GameObject tutorialObj;
    
    public static string NAME = "NickName";
    /// <summary>
    /// Set just before each send so the reply handler reports this value rather than anything read
    /// from the reply. A second request sent before the first reply overwrites it.
    /// </summary>
    string sentName;

    void Awake()
    {
        NetworkManager.Instance.AddMsgReceiver(1256, new NetworkManager.ServerReplyHandler(NetChangeNickNameAck));
    }

    void OnDestroy()
    {
        NetworkManager.Instance.RemoveMsgReceiver(1256, new NetworkManager.ServerReplyHandler(NetChangeNickNameAck));
    }

    void OnEnable()
    {
        if (Configuration.Instance.IsOpenNickname)
        {
            OnClickRandom();
        }
        else
        {
            nickNameObj.SetActive(false);
            NetChangeNickNameReq(PlayerCharacters.Instance.RoleName);
        }
    }

    void OnDisable()
    {
        EventManager.InvokeEventDelegate("EventManage_ActiveTutorial", (object)null);
    }

    public void OnClickRandom()
    {
        Dictionary<int, ResWordLibrary> dics = DataManager.GetInstance().resContainer.GetResWordLibraryDictionary();
        // The int overload of Range excludes its upper bound, so with 5 entries the key is 1 to 4.
        // The table's keys must cover that whole range or the lookup throws.
        int count = UnityEngine.Random.Range(1, dics.Count);
        NickName.value = TdrHelper.ConvertTDRString(dics[count].szName);
        NickName.value = NickName.value.Trim();
    }

    public void OnClickOK()
    {

        if (string.IsNullOrEmpty(NickName.value))
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = "用户名不能为空！";
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
            return;
        }
        bool found = false;
        Dictionary<int, ResWordForbid> dics_ = DataManager.GetInstance().resContainer.GetResWordForbidDictionary();
        //字库里存在字符
        foreach (var item in dics_)
        {
            // This is a plain substring test: one forbidden entry appearing anywhere in the name
            // rejects it.
            if (NickName.value.Contains(TdrHelper.ConvertTDRString(item.Value.szName)))
            {
                found = true;
                break;
            }
        }
        if (found)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = "用户名中存在和谐字！";
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
        }
        else
        {
            NetChangeNickNameReq(NickName.value);
        }
    }

    void NetChangeNickNameReq(string name)
    {
        PKGMETA.CSPkg sendPkg = NetworkManager.Instance.sendPkg;
        if (sendPkg == null)
        {
            SocialPlatform.Logger.e("Network manager's sendPkg pointer is null!");
            return;
        }
        sendPkg.stHead.wMsgID = 1255;
        sendPkg.stBody.stSetNickReq = new PKGMETA.CS_PKG_SET_NICK_REQ();
        sendPkg.stBody.stSetNickReq.szNick = System.Text.Encoding.UTF8.GetBytes(name);
        sentName = name;
        NetworkManager.Instance.SendPackage(null);
    }

    bool NetChangeNickNameAck(PKGMETA.SCPkg pkg)
    {
        var rsp = pkg.stBody.stSetNickRsp;
        // A non-zero iRet leaves the screen as it is and shows no message.
        if (rsp.iRet == 0)
        {
            if (PlayerCharacters.Instance.nickNameChanged != null)
            {
                PlayerCharacters.Instance.nickNameChanged(sentName);
            }
            tutorialObj.SetActive(true);
        }
        // Returns true whatever iRet is.
        return true;
    }

    public void GetTutorialReward()
    {
        MenuController.GetInstance().PopPanel();
    }
}
