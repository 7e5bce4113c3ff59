// Stand-in for the game's server (not rebuilt here): what a logged-in role does is kept for its next requests (its
// stamina, daily sign, friends, mails, money and pets), and answers come from the request and that record; the sign
// award is the day's row of the game's own table (sign/ResSignAward).
using System;
using System.Collections.Generic;
using System.Text;
using OvRes;
using PKGMETA;

public partial class GameServer
{
    class Role
    {
        public string Name = "Knight";
        public bool Named;
        public string BoundAccount;
        public int Stamina = 30;
        public int SignedDays;
        public DateTime SignedOn;
        public readonly List<string> Friends = new List<string>();
        public readonly List<MAIL_CELL> Mails = new List<MAIL_CELL>();
        public uint Gold = GameServer.Gold;
        public uint Diamond = GameServer.Diamond;
        public uint NextSeq = 100;
        public readonly Dictionary<uint, int> Pets = new Dictionary<uint, int>();   // seq -> pet level id
        // Beside the selected set: a spare of the first weapon and the fragments that compose the weapons (Weapon iCompositeFraId).
        public readonly Dictionary<uint, int> Weapons = new Dictionary<uint, int> { { 7, 1 } };             // seq -> weapon id
        public readonly Dictionary<uint, uint> Fragments = new Dictionary<uint, uint> { { 1, 3 }, { 2, 3 } };   // item id -> number
    }

    readonly Dictionary<ulong, Role> roles = new Dictionary<ulong, Role>();
    // Packets the server sends on its own after an answer (the daily sign notice after the role login).
    readonly List<SCPkg> notices = new List<SCPkg>();
    ulong current;
    uint mailIds;

    Role RoleOf(ulong uin)
    {
        Role role;
        if (!roles.TryGetValue(uin, out role))
        {
            roles[uin] = role = new Role();
        }
        return role;
    }

    Role Current
    {
        get { return RoleOf(current); }
    }

    // A role that has not signed today is told how many days of the week it has signed.
    void SignNotice()
    {
        if (Current.SignedOn != DateTime.UtcNow.Date)
        {
            var notice = new SCPkg();
            notice.stHead.wMsgID = MSGID.MSG_SIGN_NOTIFY;
            notice.stBody.stDailySignNotify = new SC_PKG_DAILY_SIGN_NTF { iSignedNum = Current.SignedDays };
            notices.Add(notice);
        }
    }

    // Once a day: the next of the week's seven days, with that day's award; a second sign the same day is refused.
    SC_PKG_DAILY_SIGN_RSP Sign()
    {
        var reply = new SC_PKG_DAILY_SIGN_RSP();
        Role role = Current;
        if (role.SignedOn == DateTime.UtcNow.Date)
        {
            reply.iRet = (int)ERROR_CODE.SVRET_ERROR;
            reply.iSignedNum = role.SignedDays;
            return reply;
        }
        role.SignedDays = role.SignedDays % 7 + 1;
        role.SignedOn = DateTime.UtcNow.Date;
        var awards = new OvResPackage();
        awards.LoadResource("sign/ResSignAward");
        ResSignAward award = awards.GetItem<ResSignAward>(role.SignedDays);
        reply.iSignedNum = role.SignedDays;
        reply.iAwardType = award.iAwardType;
        reply.iAwardNum = award.iAwardNum;
        switch ((ITEM_TYPE)award.iAwardType)
        {
            case ITEM_TYPE.ITEM_TYPE_MONEY:
                role.Gold += (uint)award.iAwardNum;
                break;
            case ITEM_TYPE.ITEM_TYPE_DIAMOND:
                role.Diamond += (uint)award.iAwardNum;
                break;
            case ITEM_TYPE.ITEM_TYPE_STAMINA:
                role.Stamina += award.iAwardNum;
                break;
        }
        return reply;
    }

    SC_PKG_HP_DEL_RSP SpendStamina(int number)
    {
        var reply = new SC_PKG_HP_DEL_RSP();
        if (number > Current.Stamina)
        {
            reply.iRet = (int)ERROR_CODE.ERR_NUMBER_OUT_OF_RANGE;
        }
        else
        {
            Current.Stamina -= number;
        }
        reply.iHPLeftAfterDel = Current.Stamina;
        return reply;
    }

    // Every named player exists here; a name that is empty names no one (-3, the client's "no such player").
    SC_PKG_ADD_FRIEND_RSP AddFriend(byte[] name)
    {
        string friend = Text(name);
        var reply = new SC_PKG_ADD_FRIEND_RSP();
        if (friend.Length == 0)
        {
            reply.iRet = -3;
            return reply;
        }
        Current.Friends.Add(friend);
        reply.stShareDataBlob = ShareBlob(Uin(Encoding.UTF8.GetBytes(friend)), friend);
        return reply;
    }

    SC_PKG_GET_FRIEND_LIST_RSP FriendList()
    {
        var reply = new SC_PKG_GET_FRIEND_LIST_RSP();
        foreach (string friend in Current.Friends)
        {
            reply.astShareDataBlob[reply.wCount++] = ShareBlob(Uin(Encoding.UTF8.GetBytes(friend)), friend);
        }
        return reply;
    }

    // The ranking around the role: the role and its friends.
    SC_PKG_GET_ENDLESS_RANK_RSP Ranking()
    {
        var reply = new SC_PKG_GET_ENDLESS_RANK_RSP();
        DT_ENDLESS_RANK rank = reply.stRankItem;
        rank.astItems[rank.wNum++] = Share(current, Current.Name);
        foreach (string friend in Current.Friends)
        {
            rank.astItems[rank.wNum++] = Share(Uin(Encoding.UTF8.GetBytes(friend)), friend);
        }
        return reply;
    }

    // A player as others see it: its name and the starting hero, weapon, mount and trinket it has on.
    static DT_PLAYER_SHARE_DATA Share(ulong uin, string name)
    {
        var share = new DT_PLAYER_SHARE_DATA { ullUin = uin, szName = Encoding.UTF8.GetBytes(name + "\0"), szPic = new byte[] { 0 }, bHPSwitch = 1 };   // takes friends' stamina
        share.stCurHero.dwId = share.stCurWeapon.dwId = share.stCurMount.dwId = share.stCurTrinket.dwId = 1;
        share.stCurHero.iLevel = share.stCurWeapon.iLevel = share.stCurMount.iLevel = share.stCurTrinket.iLevel = 1;
        return share;
    }

    static DT_PLAYER_SHARE_DATA_BLOB ShareBlob(ulong uin, string name)
    {
        byte[] data = Packed(Share(uin, name));
        return new DT_PLAYER_SHARE_DATA_BLOB { szData = data, iLen = data.Length };
    }

    // A mail goes to the mailbox of the role it names, as the common item it carries (a friend's stamina).
    void SendMail(CS_PKG_ADD_MAIL_REQ mail)
    {
        var cell = new MAIL_CELL { dwMailId = ++mailIds, dwSendType = mail.dwSendType, szFrom = mail.szFrom };
        cell.ullTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        cell.stAcsItem.dwType = mail.stAcsItem.dwType;
        cell.stAcsItem.stItem = new DT_ITEM_CELL { stCommon = new DT_ITEM_COMMON { dwItemType = mail.stAcsItem.dwType, dwItemNum = mail.stAcsItem.stItem.dwHP } };
        RoleOf(mail.ullRecvUin).Mails.Add(cell);
    }

    SC_PKG_GET_MAIL_ALL_RSP MailBox(ulong uin)
    {
        var reply = new SC_PKG_GET_MAIL_ALL_RSP();
        MAIL_BOX box = reply.stMailList;
        foreach (MAIL_CELL mail in RoleOf(uin).Mails)
        {
            if (mail.dwSendType == 2)
            {
                box.astSysMails[box.dwSysMailCount++] = mail;
            }
            else
            {
                box.astMails[box.dwCount++] = mail;
            }
        }
        return reply;
    }

    // Taking a mail out of the box hands the role what it carries (a friend's stamina).
    SC_PKG_FETCH_MAIL_RSP FetchMail(CS_PKG_FETCH_MAIL_REQ fetch)
    {
        Role role = RoleOf(fetch.ullUin);
        var reply = new SC_PKG_FETCH_MAIL_RSP { dwMailId = fetch.dwMailId, dwType = fetch.dwType, dwCurGold = role.Gold, dwCurDiamond = role.Diamond };
        MAIL_CELL mail = role.Mails.Find(m => m.dwMailId == fetch.dwMailId);
        if (mail == null)
        {
            reply.iRet = (int)ERROR_CODE.ERR_BAG_ITEM_NOT_FOUND;
        }
        else
        {
            role.Mails.Remove(mail);
            if (mail.stAcsItem.dwType == (uint)ITEM_TYPE.ITEM_TYPE_HP)
            {
                role.Stamina += (int)mail.stAcsItem.stItem.stCommon.dwItemNum;
            }
        }
        reply.dwCurHp = (uint)role.Stamina;
        return reply;
    }

    // The role takes the nickname asked for.
    SC_PKG_SET_NICK_RSP SetNick(byte[] nick)
    {
        Current.Name = Text(nick);
        Current.Named = true;
        return new SC_PKG_SET_NICK_RSP();
    }

    // A role binds one account; a second bind is refused (-87, the client's "already bound").
    SC_PKG_ACCOUNT_BIND_RSP Bind(byte[] account)
    {
        var reply = new SC_PKG_ACCOUNT_BIND_RSP();
        if (Current.BoundAccount != null)
        {
            reply.iRet = -87;
        }
        else
        {
            Current.BoundAccount = Text(account);
        }
        return reply;
    }

    static string Text(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes).TrimEnd('\0');
    }
}
