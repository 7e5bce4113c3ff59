// Stand-in for the game's server (not rebuilt here): listens on loopback, unpacks each request the client sends and
// answers it from the request's own content (the answer body that belongs to the request, with the request's values);
// it logs the player in with a small starting role, and payment always answers unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using OvRes;
using PKGMETA;
using tsf4g_tdr_csharp;

public partial class GameServer
{
    public const uint Gold = 10000;
    public const uint Diamond = 100;
    const ushort PetBuyReq = 1208;
    const ushort PetBuyRsp = 1214;
    const ushort GrowthSellReq = 1212;
    const int CSHeadLen = 9;
    const int SCHeadLen = 7;

    static readonly byte[] key = Encoding.UTF8.GetBytes("ENCRYPT_KEY_16B_");
    static readonly Type tea = typeof(CSPkg).Assembly.GetType("TeaEncrypt");
    static readonly Dictionary<string, string> answerNames = new Dictionary<string, string>
    {
        { "stMarketShopMultiBuyReq", "stMarketMultiBuyRsp" },
        { "stChestOpenReq", "stChestOpenNewRsp" },
    };

    // The client keeps one send packet for the whole process (NetworkManager.sendPkg), across its connections (dir server,
    // then game server) and the servers it meets: the last request, and each message's body member, are kept across them too.
    static readonly Dictionary<ushort, FieldInfo> members = new Dictionary<ushort, FieldInfo>();
    static CSPkg last;

    readonly TcpListener listener;
    readonly List<TcpClient> clients = new List<TcpClient>();
    public readonly int Port;

    public GameServer(int port = 0)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(Accept) { IsBackground = true }.Start();
    }

    // A stopped server takes no new connection and drops the ones it has.
    public void Stop()
    {
        listener.Stop();
        lock (clients)
        {
            clients.ForEach(c => c.Close());
        }
    }

    void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                lock (clients)
                {
                    clients.Add(client);
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }
        catch (Exception)
        {
            // the listener was stopped
        }
    }

    void Serve(TcpClient client)
    {
        bool directory = false;
        using (client)
        {
            NetworkStream stream = client.GetStream();
            try
            {
                while (true)
                {
                    byte[] head = Read(stream, SCHeadLen);
                    byte[] packet = Concat(head, Read(stream, head[2] - SCHeadLen + ReadInt(head, 3)));
                    bool plain = ReadUShort(packet, 0) == (ushort)MessageLogin.DIR_GET_THIRD_LOGIN_ADDR_REQ;
                    if (directory && !plain)
                    {
                        continue;   // the directory connection answers only the game host query (the client sends in plain there)
                    }
                    directory |= plain;
                    if (!plain)
                    {
                        packet = Crypt(packet, head[2], "tea_decrypt");
                    }
                    var request = new CSPkg();
                    int used = 0;
                    if (request.unpack(ref packet, packet.Length, ref used) != TdrError.ErrorType.TDR_NO_ERROR)
                    {
                        continue;
                    }
                    lock (notices)   // the directory's and the game's connections are served on their own threads
                    {
                        FieldInfo member = RequestMember(request, last, members);
                        last = request;
                        SCPkg answer = Answer(request, member);
                        if (answer != null)
                        {
                            notices.Insert(0, answer);
                        }
                        foreach (SCPkg reply in notices)
                        {
                            byte[] buffer = new byte[1 << 20];
                            reply.pack(ref buffer, buffer.Length, ref used, 0);
                            Array.Resize(ref buffer, used);
                            buffer = plain ? buffer : Crypt(buffer, SCHeadLen, "tea_encrypt");
                            stream.Write(buffer, 0, buffer.Length);
                        }
                        notices.Clear();
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }

    // The client keeps the body members of its earlier requests; the request's own member is the one that is new or changed.
    static FieldInfo RequestMember(CSPkg request, CSPkg last, Dictionary<ushort, FieldInfo> members)
    {
        FieldInfo found = null;
        foreach (FieldInfo f in typeof(CSPkgBody).GetFields())
        {
            object value = f.GetValue(request.stBody);
            if (value != null && (last == null || f.GetValue(last.stBody) == null || !Packed(value).AsSpan().SequenceEqual(Packed(f.GetValue(last.stBody)))))
            {
                found = f;
            }
        }
        if (found != null)
        {
            members[request.stHead.wMsgID] = found;
        }
        else
        {
            members.TryGetValue(request.stHead.wMsgID, out found);
        }
        return found;
    }

    SCPkg Answer(CSPkg request, FieldInfo member)
    {
        ushort id = request.stHead.wMsgID;
        var answer = new SCPkg();
        answer.stHead.wMsgID = (ushort)(id + 1);
        object body = member != null ? member.GetValue(request.stBody) : null;
        FieldInfo answerMember = member != null ? AnswerMember(member.Name) : null;
        if (answerMember != null)
        {
            object reply = Activator.CreateInstance(answerMember.FieldType);
            Fill(reply, body);
            answerMember.SetValue(answer.stBody, reply);
        }

        switch (id)
        {
            case (ushort)MessageLogin.DIR_GET_THIRD_LOGIN_ADDR_REQ:
                answer.stBody.stDirLoginRsp = new SC_PKG_DIR_LOGIN_RSP { szURL = Encoding.UTF8.GetBytes("tcp://127.0.0.1:" + Port + "?zone=1") };
                break;
            case MSGID.MSG_ACCOUNT_LOGIN:
                answer.stBody.stAccountLoginRsp = new SC_PKG_ACCOUNT_LOGIN_RSP { ullUin = Uin(request.stBody.stAccountLoginReq.szAccountName) };
                break;
            case MSGID.MSG_ROLE_LOGIN:
                current = request.stBody.stRoleLoginReq.ullUin;
                answer.stBody.stRoleLoginRsp = RoleLogin(current);
                SignNotice();
                break;
            case 1140:
                answer.stBody.stDailySignRsp = Sign();
                break;
            case (ushort)CS_Item.CS_PKG_HP_DEL_REQ:
                answer.stBody.stHPDelRsp = SpendStamina(request.stBody.stHPDelReq.iHPDelNum);
                break;
            case (ushort)CS_Item.CS_PKG_HP_QUERY_REQ:
                answer.stBody.stHPQueryRSP = new SC_PKG_HP_QUERY_RSP { iHPLeft = RoleOf(request.stBody.stHPQueryReq.ullUin).Stamina };
                break;
            case MSGID.MSG_ADD_FRIEND_REQ:
                answer.stBody.stAddFriendRsp = AddFriend(request.stBody.stAddFriendReq.szAddedName);
                break;
            case MSGID.MSG_GET_FRIEND_LIST_REQ:
                answer.stBody.stGetFriendInfoRsq = FriendList();
                break;
            case 1255:
                answer.stBody.stSetNickRsp = SetNick(request.stBody.stSetNickReq.szNick);
                break;
            case CS_CMD_ID.CS_CMD_TGP_ACCOUNT_BIND:
                answer.stBody.stAccBindRsp = Bind(request.stBody.stAccBindReq.szAccName);
                break;
            case MSGID.MSG_ROLE_INFO_REQ:
                answer.stHead.wMsgID = MSGID.MSG_SHAREDATA_MODIFIED;
                answer.stBody.stPlayerShareData = new SC_PKG_PLAYER_SHARE_DATA { stShareData = Share(current, Current.Name) };
                break;
            case MSGID.MSG_UPPER_LOWER_RANKING_REQ:
                answer.stBody.stGetEndlessRankRsp = Ranking();
                break;
            case (ushort)CS_Item.CS_PKG_SEND_MAIL_REQ:
                SendMail(request.stBody.stAddMailReq);
                answer.stBody.stAddMailRsp = new SC_PKG_ADD_MAIL_RSP();
                break;
            case (ushort)CS_Item.CS_PKG_GET_MAIL_ALL_REQ:
                answer.stBody.stGetMailAllRsp = MailBox(request.stBody.stGetMailAllReq.ullUin);
                break;
            case (ushort)CS_Item.CS_PKG_FETCH_MAIL_REQ:
                answer.stBody.stFetchMailRsp = FetchMail(request.stBody.stFetchMailReq);
                break;
            case MSGID.MSG_HEART_BEAT:
                answer.stHead.wMsgID = id;
                answer.stBody.stHeartBeat = new SC_PKG_HEARTBEAT();
                break;
            case MSGID.CS_PKG_ID_TASK_LIST_REQ:
                answer.stHead.wMsgID = MSGID.SC_PKG_ID_TASK_LIST_NOTIFY;
                TaskList(answer.stBody.stTaskListNotify);
                break;
            case MSGID.CS_PKG_ID_TASK_GET_REWARD_REQ:
                answer.stHead.wMsgID = MSGID.SC_PKG_ID_TASK_GET_REWARD_NEW_RSP;
                break;
            case (ushort)MSG.CS_PURCHASE_DIAMOND_REQ_DEF_V1:
            case (ushort)MSG.CS_PAY_VERIFY_REQ_DEF_V1:
            case (ushort)CS_MSG_ID.C_S_BUY_MONTHLY_DIAMOND_REQ:
                // Payment: no charge is ever made here, so the answer is always "not paid".
                answerMember.FieldType.GetField("iRet").SetValue(answerMember.GetValue(answer.stBody), (int)ERROR_CODE.SVRET_ERROR);
                break;
            case PetBuyReq:
                answer.stHead.wMsgID = PetBuyRsp;
                answer.stBody.stMarketShopBuyRspNew = BuyPet(request.stBody.stMarketShopBuyReq, Current);
                break;
            case (ushort)MESSAGE_ID.ID_CS_PKG_ITEM_SELL_REQ:
                answer.stBody.stItemSellRsp = Sell(request.stBody.stItemSellReq, Current);
                break;
            case GrowthSellReq:
                SellGrowth(request.stBody.stItemSellReqNew, answer.stBody.stItemSellRspNew, Current);
                break;
            case (ushort)NetworkManager.C_MESSID.PVPStartMatchREQ:
                answer.stBody.stPvpStartMatchRsp.szPeerName = Opponent(request.stBody.stPvpStartMatchReq.bType);
                break;
            case (ushort)NetworkManager.C_MESSID.PVPEndGameREQ:
                EndGame(request.stBody.stPvpEndGameReq, answer.stBody.stPvpEndGameRsp);
                break;
            case MSGID.MSG_LOGOUT_REQ:
            case 1191:
                return null;
        }
        return answer;
    }

    // The answer takes the request's values under the same names, in its nested records too (the hero bought, the mail taken).
    static void Fill(object reply, object request)
    {
        foreach (FieldInfo f in reply.GetType().GetFields())
        {
            FieldInfo from = request.GetType().GetField(f.Name);
            object nested = f.GetValue(reply);
            if (from != null && from.FieldType == f.FieldType)
            {
                f.SetValue(reply, from.GetValue(request));
            }
            else if (f.Name == "dwCurGold" || f.Name == "dwGold")
            {
                f.SetValue(reply, Gold);
            }
            else if (f.Name == "dwCurDiamond" || f.Name == "dwDiamond")
            {
                f.SetValue(reply, Diamond);
            }
            else if (nested is TdrStruct && !(nested is TdrUnion))
            {
                Fill(nested, request);
            }
        }
    }

    // The pet house's purchase (PetItemManager): the market row's price is paid from the role's money, the pet joins it.
    static SC_PKG_MARKET_SHOP_BUY_NEW_RSP BuyPet(CS_PKG_MARKET_SHOP_BUY_REQ request, Role role)
    {
        var reply = new SC_PKG_MARKET_SHOP_BUY_NEW_RSP();
        ResBussinessMarket row = Row<ResBussinessMarket>("shop/ResBussinessMarket", (int)request.dwShopId);
        if (row == null || row.dwItemID != request.dwItemId)
        {
            reply.iRet = (int)ERROR_CODE.SVRET_ERROR;
        }
        else if (row.dwDiamondPrice > role.Diamond)
        {
            reply.iRet = -34;
        }
        else if (row.dwPrice > role.Gold)
        {
            reply.iRet = -33;
        }
        else
        {
            role.Diamond -= row.dwDiamondPrice;
            role.Gold -= row.dwPrice;
            uint seq = role.NextSeq++;
            role.Pets[seq] = (int)row.dwItemID;
            reply.astItemList[0].iId = (int)row.dwItemID;
            reply.astItemList[0].dwSeq = seq;
        }
        reply.dwCurGold = role.Gold;
        reply.dwCurDiamond = role.Diamond;
        return reply;
    }

    // Items sold from the bag: each must be one of the role's pets, sent as a pet; the gold is their levels' sell prices.
    static SC_PKG_ITEM_SELL_RSP Sell(CS_PKG_ITEM_SELL_REQ request, Role role)
    {
        var reply = new SC_PKG_ITEM_SELL_RSP();
        uint gold = 0;
        for (int i = 0; i < request.dwCount; i++)
        {
            int level;
            if (request.astItemIdList[i].dwType != (uint)ITEM_TYPE.ITEM_TYPE_PET || !role.Pets.TryGetValue(request.astItemIdList[i].dwSeq, out level))
            {
                reply.iRet = (int)ERROR_CODE.SVRET_ERROR;
                return reply;
            }
            gold += Row<ResPetLevel>("Growth/ResPetLevel", level).dwSellPrice;
        }
        for (int i = 0; i < request.dwCount; i++)
        {
            role.Pets.Remove(request.astItemIdList[i].dwSeq);
        }
        role.Gold += gold;
        reply.dwGold = gold;
        return reply;
    }

    // Weapons and fragments sold from the Growth bag (the answer names them as asked): each must be the role's spare one;
    // the gold is the weapons' first-level sell prices (weapon/WeaponLevel) and the fragments' item prices (item/ResItem).
    static void SellGrowth(CS_PKG_ITEM_SELL_NEW_REQ request, SC_PKG_ITEM_SELL_NEW_RSP reply, Role role)
    {
        uint gold = 0;
        for (int i = 0; i < request.dwEquipCount; i++)
        {
            int weapon;
            if (request.astEquipSellList[i].dwType != (uint)ITEM_TYPE.ITEM_TYPE_WEAPON || !role.Weapons.TryGetValue(request.astEquipSellList[i].dwSeq, out weapon))
            {
                reply.iRet = (int)ERROR_CODE.SVRET_ERROR;
                return;
            }
            gold += Row<OvRes.WeaponLevel>("weapon/WeaponLevel", Row<OvRes.Weapon>("weapon/Weapon", weapon).iStartID).dwSaleGold;
        }
        for (int i = 0; i < request.dwFraCount; i++)
        {
            uint held;
            DT_FRA_SELL sold = request.astFraSellList[i];
            if (!role.Fragments.TryGetValue(sold.dwId, out held) || held < sold.dwNum)
            {
                reply.iRet = (int)ERROR_CODE.SVRET_ERROR;
                return;
            }
            gold += (uint)Row<ResItem>("item/ResItem", (int)sold.dwId).Para[0] * sold.dwNum;
        }
        for (int i = 0; i < request.dwEquipCount; i++)
        {
            role.Weapons.Remove(request.astEquipSellList[i].dwSeq);
        }
        for (int i = 0; i < request.dwFraCount; i++)
        {
            role.Fragments[request.astFraSellList[i].dwId] -= request.astFraSellList[i].dwNum;
        }
        role.Gold += gold;
        reply.iGold = (int)gold;
    }

    // A row of one of the game's resource tables (the server's own copy of the tables the client holds, read on the
    // server's thread, not through the engine): after the 140-byte head, fixed-size rows keyed by their first int.
    static T Row<T>(string table, int key) where T : class, tsf4g_csharp_interface, new()
    {
        byte[] data = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", table + ".bytes"));
        int size = BitConverter.ToInt32(data, 8);
        for (int at = 140; at + size <= data.Length; at += size)
        {
            if (BitConverter.ToInt32(data, at) == key)
            {
                byte[] row = new byte[size];
                Array.Copy(data, at, row, 0, size);
                var found = new T();
                int used = 0;
                found.load(ref row, size, ref used);
                return found;
            }
        }
        return null;
    }

    // PVP: the opponent matched on the ground the request names.
    static byte[] Opponent(byte ground)
    {
        return Encoding.UTF8.GetBytes("Rival" + ground + "\0");
    }

    // A PVP game's end: the opponent, of the player's own fight capacity, finished with that capacity as its score;
    // the player wins with a finished run that scored more.
    static void EndGame(CS_PKG_PVP_ENDGAME_REQ request, SC_PKG_PVP_ENDGAME_RSP reply)
    {
        DT_PVP_RESULT result = request.stResult;
        reply.bIsPeerFinish = 1;
        reply.bIsWin = (byte)(result.bIsFinished == 1 && result.dwScore > result.dwZdl ? 1 : 0);
        reply.stGameResult.astPlayers[0].dwScore = result.dwScore;
        reply.stGameResult.astPlayers[1].dwScore = result.dwZdl;
        reply.stGameResult.astPlayers[1].szAccName = Opponent(request.bType);
    }

    // The knight institute's lists (title, daily and tutorial challenges): a task for each row of the type's table, none
    // done yet (ParamList[0]); a daily one under the condition row of its own id, whose values follow.
    static void TaskList(SC_PKG_TASK_LIST_NOTIFY notify)
    {
        string table = notify.dwType == (uint)TASK_TYPE.TASK_TYPE_TITLE ? "task/ResChallengeTitle"
            : notify.dwType == (uint)TASK_TYPE.TASK_TYPE_DAILY ? "task/ResChallengeTask"
            : notify.dwType == (uint)TASK_TYPE.TASK_TYPE_NEWBIE ? "task/ResTutorial" : null;
        if (table == null)
        {
            return;
        }
        byte[] data = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", table + ".bytes"));
        int size = BitConverter.ToInt32(data, 8);
        for (int at = 140; at + size <= data.Length && notify.dwCount < notify.astTaskList.Length; at += size)
        {
            DT_TASK_MSG task = notify.astTaskList[notify.dwCount++];
            task.dwTaskId = BitConverter.ToUInt32(data, at);
            task.dwParamNum = 1;
            ResChallengeCondInfo cond = notify.dwType == (uint)TASK_TYPE.TASK_TYPE_DAILY ? Row<ResChallengeCondInfo>("task/ResChallengeCondInfo", (int)task.dwTaskId) : null;
            if (cond != null)
            {
                task.dwCondId = task.dwTaskId;
                for (int i = 0; i < cond.dwCondNum; i++)
                {
                    task.ParamList[task.dwParamNum++] = (uint)cond.astCondList[i].iValue;
                }
            }
        }
    }

    static FieldInfo AnswerMember(string request)
    {
        string name;
        if (!answerNames.TryGetValue(request, out name))
        {
            name = request.Replace("Req", "Rsp");
        }
        foreach (string candidate in new[] { name, name + "New", request + "New", request.Replace("Req", "Rsq"), request.Replace("Req", "Notify") })
        {
            FieldInfo f = typeof(SCPkgBody).GetField(candidate, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (f != null)
            {
                return f;
            }
        }
        return null;
    }

    COMMON_PKG_ROLE_LOGIN_RSP RoleLogin(ulong uin)
    {
        var reply = new COMMON_PKG_ROLE_LOGIN_RSP();
        reply.stServerTime.llSec = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        DT_WHOLE_ROLE_DATA role = reply.stRspData.stWholeRoleData;
        role.stBaseInfo.bLevel = 1;

        var info = new DT_ROLE_INFO { dwGold = RoleOf(uin).Gold, dwDiamond = RoleOf(uin).Diamond, bSetNickTimes = (byte)(RoleOf(uin).Named ? 1 : 0) };
        info.stHP.dwHPValue = (uint)RoleOf(uin).Stamina;
        info.stHP.dwRecoverTimePoint = (uint)reply.stServerTime.llSec;   // stamina counted as of now
        role.stRoleInfoBlob.szData = Packed(info);
        role.stRoleInfoBlob.iLen = role.stRoleInfoBlob.szData.Length;
        // A new role that has seen the opening movie (tutorial RESET_MAP, 34): the login goes on to the menu.
        role.stMiscInfoBlob.szData = Packed(new DT_MISC_INFO { ullTutorialRecordBmp = 1UL << 34 });
        role.stMiscInfoBlob.iLen = role.stMiscInfoBlob.szData.Length;
        DT_PLAYER_SHARE_DATA share = Share(uin, RoleOf(uin).Name);
        role.stShareDataBlob.szData = Packed(share);
        role.stShareDataBlob.iLen = role.stShareDataBlob.szData.Length;

        var bag = new DT_NEW_PLAYER_PKG();
        bag.dwPkgHeroNum = 1;
        bag.astHeroList[0].dwId = 1;
        bag.astHeroList[0].dwSeq = 1;
        bag.astHeroList[0].iLevel = 1;
        bag.stPkgInfo.dwPkgCapacity = 50;
        bag.stPkgInfo.dwSelectedHeroSeq = 1;
        bag.dwPkgWeaponNum = 1;
        bag.astWeaponList[0].dwId = 1;
        bag.astWeaponList[0].dwSeq = 2;
        bag.astWeaponList[0].iLevel = 1;
        bag.stPkgInfo.dwSelectedWeaponSeq = 2;
        foreach (KeyValuePair<uint, int> spare in RoleOf(uin).Weapons)
        {
            bag.astWeaponList[bag.dwPkgWeaponNum].dwId = (uint)spare.Value;
            bag.astWeaponList[bag.dwPkgWeaponNum].dwSeq = spare.Key;
            bag.astWeaponList[bag.dwPkgWeaponNum++].iLevel = 1;
        }
        bag.dwPkgMountNum = 1;
        bag.astMountList[0].dwId = 1;
        bag.astMountList[0].dwSeq = 3;
        bag.astMountList[0].iLevel = 1;
        bag.stPkgInfo.dwSelectedMountSeq = 3;
        bag.dwPkgTrinketNum = 1;
        bag.astTrinketList[0].dwId = 1;
        bag.astTrinketList[0].dwSeq = 4;
        bag.astTrinketList[0].iLevel = 1;
        bag.stPkgInfo.dwSelectedTrinketSeq = 4;
        bag.dwPkgPetNum = 2;                        // two cats: pet 1 at its first level (ResPetLevel 1)
        for (uint i = 0; i < bag.dwPkgPetNum; i++)
        {
            bag.astPetList[i].dwId = 1;
            bag.astPetList[i].iLevel = 1;
            bag.astPetList[i].dwSeq = 5 + i;
            RoleOf(uin).Pets[5 + i] = 1;
        }
        foreach (KeyValuePair<uint, uint> fragment in RoleOf(uin).Fragments)
        {
            if (fragment.Value > 0)
            {
                bag.astFraList[bag.dwPkgFraNum].dwFraId = fragment.Key;
                bag.astFraList[bag.dwPkgFraNum++].dwFraNum = fragment.Value;
            }
        }
        role.stPlayerNewPkgBlob.szData = Packed(bag);
        role.stPlayerNewPkgBlob.iLen = role.stPlayerNewPkgBlob.szData.Length;
        return reply;
    }

    static ulong Uin(byte[] account)
    {
        ulong uin = 10000;
        foreach (byte b in account)
        {
            uin = uin * 31 + b;
        }
        return uin;
    }

    static byte[] Packed(object value)
    {
        if (value == null)
        {
            return new byte[0];
        }
        byte[] buffer = new byte[1 << 20];
        int used = 0;
        ((TdrStruct)value).pack(ref buffer, buffer.Length, ref used, 0);
        Array.Resize(ref buffer, used);
        return buffer;
    }

    // The body of a packet goes through the game's own TEA cipher; the head then carries the new body length.
    static byte[] Crypt(byte[] packet, int headLen, string method)
    {
        byte[] body = new byte[packet.Length - headLen];
        Array.Copy(packet, headLen, body, 0, body.Length);
        body = (byte[])tea.GetMethod(method).Invoke(null, new object[] { body, key });
        byte[] result = Concat(packet, body, headLen);
        byte[] length = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(body.Length));
        Array.Copy(length, 0, result, 3, 4);
        return result;
    }

    static byte[] Concat(byte[] head, byte[] body, int headLen = -1)
    {
        headLen = headLen < 0 ? head.Length : headLen;
        byte[] result = new byte[headLen + body.Length];
        Array.Copy(head, result, headLen);
        Array.Copy(body, 0, result, headLen, body.Length);
        return result;
    }

    static byte[] Read(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        stream.ReadExactly(buffer, 0, count);
        return buffer;
    }

    static int ReadInt(byte[] buffer, int offset)
    {
        return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(buffer, offset));
    }

    static ushort ReadUShort(byte[] buffer, int offset)
    {
        return (ushort)IPAddress.NetworkToHostOrder(BitConverter.ToInt16(buffer, offset));
    }
}
