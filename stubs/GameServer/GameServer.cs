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

public class GameServer
{
    public const uint Gold = 10000;
    public const uint Diamond = 100;
    const ushort PetBuyReq = 1208;
    const ushort PetBuyRsp = 1214;
    const int CSHeadLen = 9;
    const int SCHeadLen = 7;

    static readonly byte[] key = Encoding.UTF8.GetBytes("ENCRYPT_KEY_16B_");
    static readonly Type tea = typeof(CSPkg).Assembly.GetType("TeaEncrypt");
    static readonly Dictionary<string, string> answerNames = new Dictionary<string, string>
    {
        { "stMarketShopMultiBuyReq", "stMarketMultiBuyRsp" },
        { "stChestOpenReq", "stChestOpenNewRsp" },
    };

    // The client keeps one request package for the whole process (NetworkManager.sendPkg), across its connections and
    // servers: its last request, and the body member found for each message, are the process's.
    static readonly Dictionary<ushort, FieldInfo> members = new Dictionary<ushort, FieldInfo>();
    static CSPkg last;

    readonly TcpListener listener;
    public readonly int Port;

    public GameServer(int port = 0)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Stop();
    }

    void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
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
        var role = new Role();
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
                    FieldInfo member = RequestMember(request, last, members);
                    last = request;
                    SCPkg answer = Answer(request, member, role);
                    if (answer != null)
                    {
                        byte[] buffer = new byte[1 << 20];
                        answer.pack(ref buffer, buffer.Length, ref used, 0);
                        Array.Resize(ref buffer, used);
                        buffer = plain ? buffer : Crypt(buffer, SCHeadLen, "tea_encrypt");
                        stream.Write(buffer, 0, buffer.Length);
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
            if (value != null && (last == null || !Packed(value).AsSpan().SequenceEqual(Packed(f.GetValue(last.stBody)))))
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

    SCPkg Answer(CSPkg request, FieldInfo member, Role role)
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
                answer.stBody.stDirLoginRsp.szURL = Encoding.UTF8.GetBytes("tcp://127.0.0.1:" + Port + "?zone=1");
                break;
            case MSGID.MSG_ACCOUNT_LOGIN:
                answer.stBody.stAccountLoginRsp.ullUin = Uin(request.stBody.stAccountLoginReq.szAccountName);
                break;
            case MSGID.MSG_ROLE_LOGIN:
                answer.stBody.stRoleLoginRsp = RoleLogin(request.stBody.stRoleLoginReq.ullUin, role);
                break;
            case MSGID.MSG_HEART_BEAT:
                answer.stHead.wMsgID = id;
                break;
            case MSGID.CS_PKG_ID_TASK_LIST_REQ:
                answer.stHead.wMsgID = MSGID.SC_PKG_ID_TASK_LIST_NOTIFY;
                break;
            case (ushort)MSG.CS_PURCHASE_DIAMOND_REQ_DEF_V1:
            case (ushort)MSG.CS_PAY_VERIFY_REQ_DEF_V1:
            case (ushort)CS_MSG_ID.C_S_BUY_MONTHLY_DIAMOND_REQ:
                // Payment: no charge is ever made here, so the answer is always "not paid".
                answerMember.FieldType.GetField("iRet").SetValue(answerMember.GetValue(answer.stBody), (int)ERROR_CODE.SVRET_ERROR);
                break;
            case PetBuyReq:
                answer.stHead.wMsgID = PetBuyRsp;
                BuyPet(request.stBody.stMarketShopBuyReq, answer.stBody.stMarketShopBuyRspNew, role);
                break;
            case (ushort)MESSAGE_ID.ID_CS_PKG_ITEM_SELL_REQ:
                Sell(request.stBody.stItemSellReq, answer.stBody.stItemSellRsp, role);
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

    // What the server holds of the role logged in on one connection: its money and its pets (seq -> pet level id).
    class Role
    {
        public uint Gold = GameServer.Gold;
        public uint Diamond = GameServer.Diamond;
        public uint NextSeq = 100;
        public readonly Dictionary<uint, int> Pets = new Dictionary<uint, int>();
    }

    // The pet house's purchase (PetItemManager): the market row's price is paid from the role's money, the pet joins it.
    static void BuyPet(CS_PKG_MARKET_SHOP_BUY_REQ request, SC_PKG_MARKET_SHOP_BUY_NEW_RSP reply, Role role)
    {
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
    }

    // Items sold from the bag: each must be one of the role's pets; the gold is their levels' sell prices.
    static void Sell(CS_PKG_ITEM_SELL_REQ request, SC_PKG_ITEM_SELL_RSP reply, Role role)
    {
        uint gold = 0;
        for (int i = 0; i < request.dwCount; i++)
        {
            int level;
            if (!role.Pets.TryGetValue(request.astItemIdList[i].dwSeq, out level))
            {
                reply.iRet = (int)ERROR_CODE.SVRET_ERROR;
                reply.dwGold = 0;
                return;
            }
            gold += Row<ResPetLevel>("Growth/ResPetLevel", level).dwSellPrice;
        }
        for (int i = 0; i < request.dwCount; i++)
        {
            role.Pets.Remove(request.astItemIdList[i].dwSeq);
        }
        role.Gold += gold;
        reply.dwGold = gold;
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

    static COMMON_PKG_ROLE_LOGIN_RSP RoleLogin(ulong uin, Role player)
    {
        var reply = new COMMON_PKG_ROLE_LOGIN_RSP();
        reply.stServerTime.llSec = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        DT_WHOLE_ROLE_DATA role = reply.stRspData.stWholeRoleData;
        role.stBaseInfo.bLevel = 1;

        var info = new DT_ROLE_INFO { dwGold = Gold, dwDiamond = Diamond };
        info.stHP.dwHPValue = 30;
        role.stRoleInfoBlob.szData = Packed(info);
        role.stRoleInfoBlob.iLen = role.stRoleInfoBlob.szData.Length;
        role.stMiscInfoBlob.szData = Packed(new DT_MISC_INFO());
        role.stMiscInfoBlob.iLen = role.stMiscInfoBlob.szData.Length;
        var share = new DT_PLAYER_SHARE_DATA { ullUin = uin, szName = Encoding.UTF8.GetBytes("Knight\0"), szPic = new byte[] { 0 } };
        role.stShareDataBlob.szData = Packed(share);
        role.stShareDataBlob.iLen = role.stShareDataBlob.szData.Length;

        var bag = new DT_NEW_PLAYER_PKG();
        bag.dwPkgHeroNum = 1;
        bag.astHeroList[0].dwId = 1;
        bag.astHeroList[0].dwSeq = 1;
        bag.astHeroList[0].iLevel = 1;
        bag.dwPkgPetNum = 2;                        // two cats: pet 1 at its first level (ResPetLevel 1)
        for (uint i = 0; i < bag.dwPkgPetNum; i++)
        {
            bag.astPetList[i].dwId = 1;
            bag.astPetList[i].iLevel = 1;
            bag.astPetList[i].dwSeq = 2 + i;
            player.Pets[2 + i] = 1;
        }
        bag.stPkgInfo.dwPkgCapacity = 50;
        bag.stPkgInfo.dwSelectedHeroSeq = 1;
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
