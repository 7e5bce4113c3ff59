/*
 * Drives the endless-mode results screen. When enabled, it settles the run with the server, then
 * asks the server to open every chest earned from defeated bosses, and turns the reply into a flat
 * reward list. OnEnable registers the chest-reply, reconnect-failure and reconnect handlers, then
 * calls ServerInteraction. The settle-reply callback sends the chest request, and ChestOpenReply
 * fills openChestReward and opens StatisticMenu. InitViewData hands the same list instance to both
 * the box-opening view and the statistic view, so later additions are visible to both. Network
 * loss shows a reconnect prompt, and a successful reconnect re-enters ServerInteraction.
 */
using PKGMETA;
using UnityEngine;
using System.Collections.Generic;


public class EndlessModeStatisticController : MonoBehaviour
{
    #region leftPanel
    public GameObject loadingRoot;
    public GameObject loadingPanel;

    public EndlessGameOverOpenBox openBoxView;

    public StatisticViewStateMachine statiticView;

    [Header("Award")]
    public GameObject awardItemPrefab;
    public UIGrid awardGoodsGrid;

    /// <summary>
    /// One displayable reward: the sprite to show, the chest it came from, and the count printed
    /// under the icon.
    /// </summary>
    public class EndlessRewardItem
    {
        public string iconName;
        public int boxID;
        public int number;
        public EndlessRewardItem(string _iconName, int _chestID, int _number)
        {
            this.iconName = _iconName;
            this.boxID = _chestID;
            this.number = _number;
        }
    }
    /// <summary>
    /// Replaced with a new empty list on every enable, so rewards from a previous showing are not
    /// carried over.
    /// </summary>
    List<EndlessRewardItem> openChestReward;

    /// <summary>
    /// Set once the settle and rank requests have gone out. ServerInteraction checks it so that a
    /// reconnect does not send them a second time.
    /// </summary>
    bool statisticSuccess = false;

    #endregion

    void OnEnable()
    {
        NetworkManager.Instance.AddMsgReceiver(NetMessageId.OpenAllChest, ChestOpenReply);
        NetworkManager.Instance.networkStateManager.RegisterStateHandler(NetworkState.ReconnectFail, DisConnectedState);
        NetworkManager.Instance.networkStateManager.reconnectAction += this.ReconnectCallBack;
        // The list must exist before InitViewData, which hands this same instance to both views.
        openChestReward = new List<EndlessRewardItem>();
        InitViewData();

        // Cleared before ServerInteraction so that each enable settles the run again.
        statisticSuccess = false;
        ServerInteraction();
    }

    void OnDisable()
    {
        PlayerCharacters.Instance.commitDataReply = null;
        NetworkManager.Instance.RemoveMsgReceiver(NetMessageId.OpenAllChest, ChestOpenReply);
        NetworkManager.Instance.networkStateManager.RemoveStateHandler(NetworkState.ReconnectFail, DisConnectedState);
    }

    public void ServerInteraction()
    {
        if (statisticSuccess)
        {
            GameDebug.Log("Reconnect after statistic success");
            return;
        }

        // The timeout allows a wait of 20 and then shows EnableTimeOutWindow. The object is only
        // handed to the network layer later, by SendOpenAllChestReq, after its expected message id
        // has been switched to the chest reply.
        NetworkTimeOutManager.TimeoutMessage timeOutMessage = new NetworkTimeOutManager.TimeoutMessage();
        timeOutMessage.maxWaitTime = 20;
        timeOutMessage.receiveMessageId = MSGID.MSG_SETLLE_ACOUNT_RSP;
        timeOutMessage.receiveTimeOut = this.EnableTimeOutWindow;
        if (NetworkManager.Instance.IsConnected() && DataManager.GetInstance())
        {
            // The settle request is sent with null rather than the timeout message.
            // GetSurpassedFriend, run in the reply below, reads the owner's RankNum.
            PlayerCharacters.Instance.SendSettleAccoutREQ(null);
            PlayerCharacters.Instance.SendRankListREQ();

            // Marked before any reply arrives, so an error reply does not clear it. The flag only
            // blocks repeat sends.
            statisticSuccess = true;
            GameDebug.Log("statisticSuccess = " + statisticSuccess);

            // A non-zero iRet is treated as an error code: it is logged, and an OK-only tip sends
            // the player back to MainMenu.
            PlayerCharacters.Instance.commitDataReply = (iRet) => {
                if (iRet == 0)
                {
                    // Reuses the same timeout object, now waiting for the chest reply instead of
                    // the settle response.
                    timeOutMessage.receiveMessageId = NetMessageId.OpenAllChest;
                    this.SendOpenAllChestReq(timeOutMessage);
                    statiticView.surpassFriendList = GetSurpassedFriend();
                }
                else
                {
                    GameDebug.LogError((PKGMETA.ERROR_CODE)iRet);
                    TipsWindow.TipWindowArgs tips = new TipsWindow.TipWindowArgs();
                    tips.title = Localization.Get("DataError");
                    EventManager.InvokeEventDelegate(TipsWindow.INIT_TIPSWINDOW, tips, (int)TipsWindow.TipType.ONLY_OK_BUTTON, () =>
                    {
                        this.LoadScene("MainMenu");
            }, null);
                }
            };
        }
        else
        {
            // Reached when the client is not connected or there is no DataManager; the reconnect
            // prompt is shown.
            DisConnectedState();
        }

        // Checked after both branches, so without a DataManager the scene change also runs after
        // the prompt above has been raised.
        if (DataManager.GetInstance() == null)
        {
            this.LoadScene("MainMenu");
        }
    }

    /// <summary>
    /// Timeout handler: an OK-only tip whose only action returns to MainMenu.
    /// </summary>
    public void EnableTimeOutWindow()
    {
        TipsWindow.TipWindowArgs tips = new TipsWindow.TipWindowArgs();
        tips.title = Localization.Get("CommunicateTimeOut");
        EventManager.InvokeEventDelegate(TipsWindow.INIT_TIPSWINDOW, tips, (int)TipsWindow.TipType.ONLY_OK_BUTTON, () =>
        {
            this.LoadScene("MainMenu");
        }, null);
    }

    public void LoadScene(string sceneName)
    {
        Loader.LoadScene(sceneName);
    }

    /// <summary>
    /// Fills the shared outgoing package with one monster entry per bossIdList pair (key as monster
    /// id, value as count) plus the run score, then sends it with the given timeout message.
    /// Returns without sending when either DataManager or the package is missing. Example:
    /// bossIdList {7:2, 9:1} gives dwCount 2 and entries (7,2) and (9,1).
    /// </summary>
    public void SendOpenAllChestReq(NetworkTimeOutManager.TimeoutMessage message)
    {
        DataManager dataManager = DataManager.GetInstance();

        if (dataManager == null)
        {
            return;
        }

        PKGMETA.CSPkg sendPkg = NetworkManager.Instance.sendPkg;

        if (sendPkg == null)
        {
            return;
        }
        // The message id is a literal; the reply is registered under NetMessageId.OpenAllChest in
        // OnEnable.
        sendPkg.stHead.wMsgID = 1097;
        sendPkg.stBody.stChestOpenReq = new PKGMETA.CS_PKG_CHEST_OPEN_REQ();
        sendPkg.stBody.stChestOpenReq.dwCount = (uint)(dataManager.statisticData.bossIdList.Count);
        sendPkg.stBody.stChestOpenReq.dwScore = (uint)(dataManager.statisticData.score);

        int index = 0;
        foreach (KeyValuePair<int, int> item in dataManager.statisticData.bossIdList)
        {
            sendPkg.stBody.stChestOpenReq.astMonsterList[index].dwMonsterID = (uint)item.Key;
            sendPkg.stBody.stChestOpenReq.astMonsterList[index].dwMonsterNum = (uint)item.Value;
            index++;
        }

        NetworkManager.Instance.SendPackage(message);
    }

    /// <summary>
    /// Reply handler for the chest request. On a missing DataManager or ERROR_OPEN_BOX_FAIL it
    /// still shows StatisticMenu, but it returns false and adds nothing. Otherwise it appends
    /// rewards in three passes, in this order: items, money, fragments.
    /// </summary>
    private bool ChestOpenReply(PKGMETA.SCPkg pkg)
    {
        if (DataManager.GetInstance() == null)
        {
            if (MenuController.GetInstance())
            {
                MenuController.GetInstance().EnterMenu("StatisticMenu");
            }
            return false;
        }

        var chestOpenNewRsp = pkg.stBody.stChestOpenNewRsp;

        if (chestOpenNewRsp.iRet == (int)PKGMETA.ERROR_CODE.ERROR_OPEN_BOX_FAIL)
        {
            if (MenuController.GetInstance())
            {
                MenuController.GetInstance().EnterMenu("StatisticMenu");
            }
            return false;
        }

        int count = chestOpenNewRsp.stRewardList.bRewardItemCount;
        var rewardItemList = chestOpenNewRsp.stRewardList.astRewardItemList;
        EndlessRewardItem rewardItem = null;
        // Each item counts as one reward. Mounts, weapons and ornaments take their icon from the
        // Growth object built from the item's seq, id and skills; any other type keeps an empty
        // icon name.
        for (int i = 0; i < count; i++)
        {
            string iconName = string.Empty;

            switch ((PKGMETA.ITEM_TYPE)rewardItemList[i].dwType)
            {
                case PKGMETA.ITEM_TYPE.ITEM_TYPE_MOUNT:
                    iconName = Growth.Mount.GetMountByLevelID((int)rewardItemList[i].dwSeq, (int)rewardItemList[i].dwId,
                        rewardItemList[i].bSkillNum, rewardItemList[i].SkillList).iconSpriteName;
                    break;
                case PKGMETA.ITEM_TYPE.ITEM_TYPE_WEAPON:
                    iconName = Growth.Weapon.GetWeaponByLevelID((int)rewardItemList[i].dwSeq, (int)rewardItemList[i].dwId,
                        rewardItemList[i].bSkillNum, rewardItemList[i].SkillList).iconSpriteName;
                    break;
                case PKGMETA.ITEM_TYPE.ITEM_TYPE_ORNAMENT:
                    iconName = Growth.Ornament.GetOrnamentByLevelID((int)rewardItemList[i].dwSeq, (int)rewardItemList[i].dwId,
                        rewardItemList[i].bSkillNum, rewardItemList[i].SkillList).iconSpriteName;
                    break;
                default:
                    break;
            }

            rewardItem = new EndlessRewardItem(iconName, (int)rewardItemList[i].dwChestId, 1);
            openChestReward.Add(rewardItem);
        }

        count = chestOpenNewRsp.stRewardList.bRewardMoneyCount;
        var rewardMoneyList = chestOpenNewRsp.stRewardList.astRewardMoneyList;
        // All money entries share one fixed icon and carry their amount as the count; for example,
        // dwNum 500 is shown as 500.
        for (int i = 0; i < count; i++)
        {
            PKGMETA.DT_REWARD_MONEY rewardMoney = rewardMoneyList[i];
            string iconName = "item_icon_02";

            rewardItem = new EndlessRewardItem(iconName, (int)rewardMoney.dwChestId, (int)rewardMoney.dwNum);
            openChestReward.Add(rewardItem);
        }

        count = chestOpenNewRsp.stRewardList.bRewardFraCount;
        var rewardFraList = chestOpenNewRsp.stRewardList.astRewardFraList;
        // Fragments build a MaterialItem only to read its icon name. The count comes from dwNum.
        for (int i = 0; i < count; i++)
        {
            PKGMETA.DT_REWARD_FRA rewardFra = rewardFraList[i];
            Growth.MaterialItem fraItem = new Growth.MaterialItem((int)rewardFra.dwId, (int)rewardFra.dwNum);
            string iconName = fraItem.iconSpriteName;

            rewardItem = new EndlessRewardItem(iconName, (int)rewardFra.dwChestId, (int)rewardFra.dwNum);
            openChestReward.Add(rewardItem);
        }

        // Rebinds the now-filled list and the box-done callback to both views.
        InitViewData();

        if (MenuController.GetInstance())
        {
            if (chestOpenNewRsp.stRewardList.bRewardItemCount > 0)
                MenuController.GetInstance().EnterMenu("StatisticMenu");
            else MenuController.GetInstance().EnterMenu("StatisticMenu");
        }

        return true;
    }

    /// <summary>
    /// The box view calls OpenBoxDone with a reward index, which ShowGoldCoinAward maps back into
    /// this same list.
    /// </summary>
    public void InitViewData()
    {
        //  设置要显示的奖励
        openBoxView.rewardItemList = openChestReward;
        openBoxView.OpenBoxDone = this.ShowGoldCoinAward;

        //  设置成绩页面数据
        statiticView.owner = this;
        statiticView.rewardList = openChestReward;
    }
    #region ButtonCallBack
    public void ExitCurrentScene()
    {
        Loader.LoadScene("MainMenu");
    }

    /// <summary>
    /// 获取超越的好友
    /// </summary>
    /// <returns></returns>
    public List<FriendInforData> GetSurpassedFriend()
    {
        PlayerCharacters pc = PlayerCharacters.Instance;
        var oldRank = PlayerCharacters.Instance.oldRankNum; ;
        var newRank = PlayerCharacters.Instance.OwnerInfor.RankNum;

        List<FriendInforData> finfoList = null;

        if (oldRank - newRank > 0)
        {
            if (finfoList == null)
                finfoList = new List<FriendInforData>();
            for (int i = newRank; i < pc.Friends.Count && i < oldRank; i++)
            {
                finfoList.Add(pc.Friends[i]);
            }
        }
        return finfoList;
    }

    /// <summary>
    /// OK asks the state manager to reconnect, and the result arrives in ReconnectCallBack. Cancel
    /// returns to MainMenu.
    /// </summary>
    public void DisConnectedState()
    {
        TipsWindow.TipWindowArgs tips = new TipsWindow.TipWindowArgs();
        tips.title = "网络断开\n是否重新连接？";
        EventManager.InvokeEventDelegate(TipsWindow.INIT_TIPSWINDOW, tips, (int)TipsWindow.TipType.OK_CANCEL_BUTTON, () =>
        {
            NetworkManager.Instance.networkStateManager.ReconnectNetwork();
        }, () =>
        {
            this.LoadScene("MainMenu");
        });
    }

    /// <summary>
    /// On success the handler unsubscribes itself and re-runs ServerInteraction, which returns at
    /// once if the settle requests already went out. On failure the same OK/Cancel choice is
    /// offered again.
    /// </summary>
    public void ReconnectCallBack(bool connectedSuccess)
    {
        if (connectedSuccess)
        {
            NetworkManager.Instance.networkStateManager.reconnectAction -= this.ReconnectCallBack;
            ServerInteraction();
        }
        else
        {
            TipsWindow.TipWindowArgs tips = new TipsWindow.TipWindowArgs();
            tips.title = "重连失败\n是否继续连接？";
            EventManager.InvokeEventDelegate(TipsWindow.INIT_TIPSWINDOW, tips, (int)TipsWindow.TipType.OK_CANCEL_BUTTON, () =>
            {
                NetworkManager.Instance.networkStateManager.ReconnectNetwork();
            }, () =>
            {
                this.LoadScene("MainMenu");
            });
        }
    }
    #endregion

    #region event
    public void EnableAwardView()
    {
        statiticView.gameObject.SetActive(false);
        openBoxView.gameObject.SetActive(true);
    }

    /// <summary>
    /// Adds one reward icon under the award grid for the reward at index. An index past the end of
    /// openChestReward is ignored.
    /// </summary>
    void ShowGoldCoinAward(int index)
    {
        if (index >= openChestReward.Count)
        {
            return;
        }

        var rewardItem = openChestReward[index];

        GameObject go = GameObject.Instantiate(this.awardItemPrefab) as GameObject;
        go.transform.parent = this.awardGoodsGrid.transform;
        // Local position and scale are reset after reparenting so the prefab starts at the grid
        // origin at unit size.
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        IconItem iconItem = go.GetComponent<IconItem>();
        iconItem.icon.spriteName = rewardItem.iconName;
        iconItem.iconNumber.text = rewardItem.number.ToString();

        awardGoodsGrid.enabled = true;
    }
    #endregion
}
