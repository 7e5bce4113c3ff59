/*
 * Keeps the player's mailbox on the client. MailCell turns one server mail record into display
 * fields: sender, template id with its numeric arguments, the attached item's type, id and count,
 * an icon name and the send time. PlayerMail holds user mail and system mail in two dictionaries
 * keyed by mail id, with a new-mail counter for each, and registers its reply handlers with
 * NetworkManager when it is constructed. Requests fill the shared NetworkManager send package and
 * send it. Replies rebuild or prune the dictionaries, apply granted items, currency and stamina,
 * and fire "MSG_REFRESHMAIL". A new-mail notice empties both dictionaries and asks for the full
 * list again.
 */
using System.Collections.Generic;
using System.Text;
using PKGMETA;
using Growth;

/// <summary>
/// One mail as the UI shows it, built only from a server MAIL_CELL. Attachments whose icon comes
/// from a resource table need DataManager's resContainer to be loaded first.
/// </summary>
public class MailCell
{
    /// <summary>
    /// The values 1 and 2 match the dwType used to pick a mailbox in the fetch replies, and the
    /// dwSendType that SendStaminaREQ writes.
    /// </summary>
    public enum MAIL_SEND_TYPE
    {
        MAIL_TYPE_USR = 1,
        MAIL_TYPE_SYS = 2
    }

    /// <summary>
    /// Holds a template id and its numeric arguments, copied in order, for filling in the mail
    /// text.
    /// </summary>
    public class MailInfoTemp
    {
        public uint id;
        public List<uint> numAgrs;

        public MailInfoTemp()
        {
            id = 0;
            numAgrs = new List<uint>();
        }
    }

    /// <summary>
    /// Event name that MailReceiveNotice fires before refreshing the mailbox.
    /// </summary>
    public const string RECIVE_NEW_MSG = "RECIVE_NEW_MSG";
    public uint mailId;
    public ulong ullFromUin;
    public string senderName;
    public uint sendType;
    public uint itemId;
    public uint itemType;
    public uint itemNum;
    public PlayerTime sendTime;
    public MailInfoTemp mailInfo;
    public string iconName;
    public MailCell(MAIL_CELL mail)
    {
        mailId = mail.dwMailId;
        senderName = TdrHelper.ConvertTDRString(mail.szFrom);
        sendType = mail.dwSendType;
        DT_ITEM item = mail.stAcsItem;
        mailInfo = new MailInfoTemp();
        mailInfo.id = mail.stTemplateInfo.wTemplateId;
        // Copies only the first dwCount arguments. For example, dwCount 2 copies Args[0] and
        // Args[1] and ignores the rest of the array.
        for (int i = 0; i < mail.stTemplateInfo.dwCount; ++i)
        {
            mailInfo.numAgrs.Add(mail.stTemplateInfo.Args[i]);
        }


        itemType = item.stItem.stCommon.dwItemType;

        // These start at 0, so an item type not handled in the switch leaves itemId and itemNum at
        // 0 and iconName null.
        uint iid = 0;
        uint inumber = 0;
        OvResContainer res = null;
        if (DataManager.GetInstance())
        {
            res = DataManager.GetInstance().resContainer;
        }
        // Money, diamond and HP attachments use fixed sprite names and carry no item id. Every
        // other handled type looks up its icon by item id in the matching resource table.
        ITEM_TYPE type = (ITEM_TYPE)item.stItem.stCommon.dwItemType;
        switch (type)
        {
            case ITEM_TYPE.ITEM_TYPE_USE_MONEY:
                inumber = item.stItem.stCommon.dwItemNum;
                iconName = "mission_icon_02";
                break;
            case ITEM_TYPE.ITEM_TYPE_USE_DIAMOND:
                inumber = item.stItem.stCommon.dwItemNum;
                iconName = "mission_icon_01";
                break;
            case ITEM_TYPE.ITEM_TYPE_HP:
                inumber = item.stItem.stCommon.dwItemNum;
                iconName = "button_icon_mati" ;
                break;
            case ITEM_TYPE.ITEM_TYPE_ITEM:
                inumber = item.stItem.stCommon.dwItemNum;
                iid = item.stItem.stCommon.dwItemId;
                iconName = TdrHelper.ConvertTDRString(res.GetResItem((int)iid).szIconName);
                break;
            case ITEM_TYPE.ITEM_TYPE_WEAPON:
                inumber = item.stItem.stCommon.dwItemNum;
                iid = item.stItem.stCommon.dwItemId;
                iconName = TdrHelper.ConvertTDRString(res.GetWeapon((int)iid).szWeaponIcon);
                break;
            case ITEM_TYPE.ITEM_TYPE_ORNAMENT:
                inumber = item.stItem.stCommon.dwItemNum;
                iid = item.stItem.stCommon.dwItemId;
                iconName = TdrHelper.ConvertTDRString(res.GetOrnament((int)iid).szOrnamentIcon);
                break;
            case ITEM_TYPE.ITEM_TYPE_MOUNT:
                inumber = item.stItem.stCommon.dwItemNum;
                iid = item.stItem.stCommon.dwItemId;
                iconName = TdrHelper.ConvertTDRString(res.GetMount((int)iid).szMountIcon);
                break;
            case ITEM_TYPE.ITEM_TYPE_HERO:
                inumber = item.stItem.stCommon.dwItemNum;
                iid = item.stItem.stCommon.dwItemId;
                iconName = TdrHelper.ConvertTDRString(res.GetResHeroNew((int)iid).szIcon);
                break;
            case ITEM_TYPE.ITEM_TYPE_QIECUO_MARK:
                inumber = item.stItem.stCommon.dwItemNum;
                iid = item.stItem.stCommon.dwItemId;
                iconName = TdrHelper.ConvertTDRString(res.GetResItem((int)iid).szIconName);
                break;
        }
        itemId = iid;
        itemNum = inumber;
        // The server's ullTime is cast to long before it is wrapped in PlayerTime.
        sendTime = new PlayerTime((long)mail.ullTime);
    }
}

/// <summary>
/// Client copy of the player's mailboxes, kept in step with server replies. The flags set here
/// (newMailReceived, mailSendReplyed, mailSendSuccess, readedData.flag) are for other code to poll.
/// </summary>
public class PlayerMail
{
    public Dictionary<uint, MailCell> friendMails;
    public Dictionary<uint, MailCell> sysMails;
    public uint newFriendMail;
    public uint newsysMailNum;
    public bool newMailReceived;
    public bool mailSendSuccess;
    public bool mailSendReplyed;
    public ulong ullToUin;

    /// <summary>
    /// Records the last mail that was opened. ID starts at uint.MaxValue, meaning no mail yet, and
    /// the fetch replies set flag to true.
    /// </summary>
    public class ReadedData {
        public bool flag;
        public uint ID;
        public MailCell.MAIL_SEND_TYPE mailtype;
    }
    public ReadedData readedData;
    /// <summary>
    /// Starts true and is set true again for every system mail in a list reply. Nothing in this
    /// class clears it.
    /// </summary>
    public bool newSystemMailFlag = true;

    public PlayerMail()
    {
        friendMails = new Dictionary<uint, MailCell>();
        sysMails = new Dictionary<uint, MailCell>();
        readedData = new ReadedData();
        readedData.flag = false;
        readedData.ID = uint.MaxValue;
        InitMessage();
    }

    /// <summary>
    /// Registers each reply handler under its numeric message id with NetworkManager.
    /// </summary>
    public void InitMessage()
    {
        NetworkManager.Instance.AddMsgReceiver(1133, new NetworkManager.ServerReplyHandler(GetMailListReply));
        NetworkManager.Instance.AddMsgReceiver(1137, new NetworkManager.ServerReplyHandler(GetMailItemReply));
        NetworkManager.Instance.AddMsgReceiver(1138, new NetworkManager.ServerReplyHandler(MailReceiveNotice));
        NetworkManager.Instance.AddMsgReceiver(1135, new NetworkManager.ServerReplyHandler(MailSendReply));
        NetworkManager.Instance.AddMsgReceiver(1150, new NetworkManager.ServerReplyHandler(GetAlliMailItemReply));
    }

    /// <summary>
    /// Reply to claiming a whole mailbox. dwType 1 empties the user mailbox and any other value
    /// empties the system mailbox. The matching counter drops once per non-null mail, so 3 user
    /// mails with newFriendMail at 3 ends at 0. The granted items go into the bag, and the server's
    /// totals for diamond, gold and stamina overwrite the local values. readedData.ID is left
    /// unchanged.
    /// </summary>
    private bool GetAlliMailItemReply(PKGMETA.SCPkg pkg) {
        if (pkg.stBody != null && pkg.stBody.stFetchAllMailRsp.iRet == 0)
        {
            if (pkg.stBody.stFetchAllMailRsp.dwType == 1) {
                foreach (MailCell mail in friendMails.Values) {
                    if (mail != null) {
                        newFriendMail--;
                    }
                }
                friendMails.Clear();
            }
            else {
                foreach (MailCell mail in sysMails.Values) {
                    if (mail != null) {
                        newsysMailNum--;
                    }
                }
                sysMails.Clear();
            }
            Growth.PlayerBagManager.GetInstance().AddItems(pkg.stBody.stFetchAllMailRsp.stRspList);

            PlayerCharacters.Instance.PlayerBag.RoleDiamond = pkg.stBody.stFetchAllMailRsp.dwCurDiamond;
            PlayerCharacters.Instance.PlayerBag.RoleMoney = pkg.stBody.stFetchAllMailRsp.dwCurGold;
            PlayerCharacters.Instance.stamina.Setstamina((int)pkg.stBody.stFetchAllMailRsp.dwCurHp);
            readedData.flag = true;
            EventManager.InvokeEventDelegate("MSG_REFRESHMAIL");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reply to opening one mail. The mail is removed and its counter decremented only if its id is
    /// in the mailbox chosen by dwType. The rewards and new totals are applied, and readedData.flag
    /// and ID are set, even when the id was not found; mailtype then keeps its previous value.
    /// </summary>
    private bool GetMailItemReply(PKGMETA.SCPkg pkg)
    {
        if (pkg.stBody != null && pkg.stBody.stFetchMailRsp.iRet == 0)
        {
            uint id = pkg.stBody.stFetchMailRsp.dwMailId;
            MailCell mailData = null;
            switch (pkg.stBody.stFetchMailRsp.dwType)
            {
                case 1:
                    if (friendMails.ContainsKey(id))
                    {
                        GameDebug.Log("this is user" + id);
                        friendMails.TryGetValue(id, out mailData);
                        friendMails.Remove(id);
                        readedData.flag = true;
                        readedData.ID = id;
                        readedData.mailtype = MailCell.MAIL_SEND_TYPE.MAIL_TYPE_USR;
                        newFriendMail--;
                    }
                    break;
                case 2:
                    GameDebug.Log("this is system");
                    if (sysMails.ContainsKey(id))
                    {
                        sysMails.TryGetValue(id, out mailData);
                        sysMails.Remove(id);
                        readedData.flag = true;
                        readedData.ID = id;
                        readedData.mailtype = MailCell.MAIL_SEND_TYPE.MAIL_TYPE_SYS;
                        newsysMailNum--;
                    }
                    break;
                default:
                    break;
            }
            Growth.PlayerBagManager.GetInstance().AddItems(pkg.stBody.stFetchMailRsp.stRspList);

            PlayerCharacters.Instance.PlayerBag.RoleDiamond = pkg.stBody.stFetchMailRsp.dwCurDiamond;
            PlayerCharacters.Instance.PlayerBag.RoleMoney = pkg.stBody.stFetchMailRsp.dwCurGold;
            PlayerCharacters.Instance.stamina.Setstamina((int)pkg.stBody.stFetchMailRsp.dwCurHp);
            readedData.flag = true;
            readedData.ID = id;
            EventManager.InvokeEventDelegate("MSG_REFRESHMAIL");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false even though it always acts. Both dictionaries are emptied and stay empty until
    /// GetMailListReply fills them from the new request.
    /// </summary>
    private bool MailReceiveNotice(PKGMETA.SCPkg pkg)
    {
        EventManager.InvokeEventDelegate(MailCell.RECIVE_NEW_MSG);
        newMailReceived = true;
        friendMails.Clear();
        sysMails.Clear();
        SendGetMailList();
        return false;
    }

    /// <summary>
    /// A non-negative iRet counts as success, and a negative one goes to ErrorMsgHandler. The
    /// success path rebuilds both dictionaries from scratch. A duplicate mail id within one list
    /// makes Dictionary.Add throw.
    /// </summary>
    private bool GetMailListReply(PKGMETA.SCPkg pkg)
    {
        if (pkg.stBody.stGetMailAllRsp.iRet >= 0)
        {
            friendMails.Clear();
            sysMails.Clear();
            MAIL_BOX mailbox = pkg.stBody.stGetMailAllRsp.stMailList;
            MAIL_CELL[] mailCell = new MAIL_CELL[mailbox.dwCount];

            mailCell = mailbox.astMails;
            // Only the first dwCount entries of astMails are read.
            for (int idx = 0; idx < mailbox.dwCount; ++idx)
            {
                friendMails.Add(mailCell[idx].dwMailId, new MailCell(mailCell[idx]));
            }

            mailCell = new MAIL_CELL[mailbox.dwSysMailCount];
            mailCell = mailbox.astSysMails;
            for (int idx = 0; idx < mailbox.dwSysMailCount; ++idx)
            {
                sysMails.Add(mailCell[idx].dwMailId, new MailCell(mailCell[idx]));
                // Goes through the DataManager singleton's mail object rather than this instance,
                // so the two must be the same object for the flag to land here.
                DataManager.GetInstance().mail.newSystemMailFlag = true;
            }
            // Every listed mail counts as new. The counters are then lowered one by one as mails
            // are fetched.
            newFriendMail = mailbox.dwCount;
            newsysMailNum = mailbox.dwSysMailCount;
            EventManager.InvokeEventDelegate("MSG_REFRESHMAIL");
            return true;
        }
        ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stGetMailAllRsp.iRet);
        return false;
    }

    /// <summary>
    /// mailSendReplyed is set before the result is checked, so a caller can tell that a reply came
    /// even when the send failed. mailSendSuccess is only ever set to true here.
    /// </summary>
    private bool MailSendReply(PKGMETA.SCPkg pkg)
    {
        mailSendReplyed = true;
        if (pkg.stBody.stAddMailRsp.iRet >= 0)
        {
            GameDebug.Log("mail send success");
            GameDebug.Log("success id" + pkg.stBody.stAddMailRsp.iRet);
            mailSendSuccess = true;
            return true;
        }
        ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stAddMailRsp.iRet);

        return false;
    }
    /// <summary>
    /// Reuses NetworkManager's single send package, so nothing is sent if it is null. type selects
    /// the mailbox (1 user, 2 system) and comes back as dwType in GetMailItemReply.
    /// </summary>
    public void SendGetMailREQ(uint ID, uint type = 1)
    {
        CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
            pkg.stHead.wMsgID = (ushort)CS_Item.CS_PKG_FETCH_MAIL_REQ;
            pkg.stBody.stFetchMailReq = new PKGMETA.CS_PKG_FETCH_MAIL_REQ();
            pkg.stBody.stFetchMailReq.ullUin = PlayerCharacters.Instance.RoleullUin;
            pkg.stBody.stFetchMailReq.dwMailId = ID;
            pkg.stBody.stFetchMailReq.dwType = type;
            NetworkManager.Instance.SendPackage();
            GameDebug.Log("fetch mail");
        }
    }

    /// <summary>
    /// Asks for both mailboxes in one request. The answer arrives in GetMailListReply, which
    /// replaces the current contents.
    /// </summary>
    public void SendGetMailList()
    {
        CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
            pkg.stHead.wMsgID = (ushort)CS_Item.CS_PKG_GET_MAIL_ALL_REQ;
            pkg.stBody.stGetMailAllReq = new CS_PKG_GET_MAIL_ALL_REQ();

            pkg.stBody.stGetMailAllReq.ullUin = PlayerCharacters.Instance.RoleullUin;
            NetworkManager.Instance.SendPackage();
        }
    }
    //sendStamina
    public void SendStaminaREQ(string Sender, ulong SenderUin, string Receiver, ulong ReceiverUin,
        string content = null)
    {
        CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
            GameDebug.Log("sendmail fromname**"+ Sender+ "**uin"+SenderUin);
            GameDebug.Log("sendmail toname**" + Receiver + "**uin" + ReceiverUin);
            // Remembers the last receiver so other code can read it after the send reply arrives.
            ullToUin = ReceiverUin;
            pkg.stHead.wMsgID = (ushort)CS_Item.CS_PKG_SEND_MAIL_REQ;
            pkg.stBody.stAddMailReq = new PKGMETA.CS_PKG_ADD_MAIL_REQ();
            pkg.stBody.stAddMailReq.ullFromUin = SenderUin;
            pkg.stBody.stAddMailReq.ullRecvUin = ReceiverUin;
            // Sends a user mail whose attachment is one point of HP. The result comes back through
            // MailSendReply.
            pkg.stBody.stAddMailReq.dwSendType = (uint)MailCell.MAIL_SEND_TYPE.MAIL_TYPE_USR;
            // The sender name is stored as UTF-8 bytes, the opposite of the ConvertTDRString
            // conversion that MailCell does on szFrom.
            pkg.stBody.stAddMailReq.szFrom = Encoding.UTF8.GetBytes(Sender);
            pkg.stBody.stAddMailReq.stAcsItem.dwType = (uint)ITEM_TYPE.ITEM_TYPE_HP;
            pkg.stBody.stAddMailReq.stAcsItem.stItem.dwHP = 1;
            NetworkManager.Instance.SendPackage();
        }
    }
}
