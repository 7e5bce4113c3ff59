/*
 * In a Rush level, shows the next friend whose weekly best score the player has not yet reached,
 * and plays an effect each time the score passes it. Start builds friendList from PlayerCharacters
 * friends in ascending score order and shows the first. Update then checks the score every
 * updateFrequency seconds through UpdateSurpassList. A pass advances friendIndex and enters
 * Falling to play the Effect animation. DelayCounter waits for the animator to leave that state,
 * then shows the new target and returns to Counting, or hides the panel and ends once the list is
 * used up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FriendsSurpass : MonoBehaviour
{
    [Serializable]
    public class FriendIcon
    {
        public GameObject rootNode;
        public RoleAvatarView icon;
        public UILabel endlessScore;
        public UILabel friendName;
        // 超越特效
        public GameObject fx;
        public Animator animator;
    }

    /// <summary>
    /// Seconds between score checks. They are measured with unscaled time, so time scale changes do
    /// not slow them.
    /// </summary>
    public float updateFrequency;
    public FriendIcon friendIcon;
    public List<StoryModeController.FriendData> friendList;
    // 开发脱离原有的设计从新组织代码
    public bool enableView = false;
    
    [NonSerialized]
    internal StoryModeController.FriendData nearnestFriend;

    /// <summary>
    /// Used both as the state to Play and as the tag DelayCounter looks for. The Effect state must
    /// therefore also carry the tag Effect, or the wait ends as soon as the animator reports a
    /// different tag.
    /// </summary>
    static readonly int EffectAnimatorState = Animator.StringToHash("Effect");

    private State currentState;
    private float timer;
    private int friendIndex;
    private bool noFriendExit; // 超越到最后一个好友，无好友可超越
    private Vector3 originalPosition;

    void Start ()
    {
        // Outside Rush mode the whole object is switched off. With no DataManager, it carries on
        // with the friendList set in the inspector.
        if (DataManager.GetInstance() != null && DataManager.GetInstance().currentLevelMode != LevelManager.LevelMode.Rush)
        {
            gameObject.SetActive(false);
            return;
        }
        InitFriendData();
        // 通知Owner刷新界面
        if(friendList.Count == 0)
        {
            UpdateFriendView();
            return;
        }

        // friendIndex starts at 0, so the lowest score is the first target.
        nearnestFriend = friendList[friendIndex];
        UpdateFriendView(nearnestFriend);

        currentState = State.Counting;
        originalPosition = friendIcon.animator.transform.localPosition;
    }

    void Update()
    {
        if (currentState == State.End)
            return;
        DelayCounter();
        // 判定超越
        timer += Time.unscaledDeltaTime;
        // For example, with updateFrequency 0.5 the score is checked about twice a second, and
        // resetting to 0 drops any overshoot.
        if (timer > updateFrequency)
        {
            timer = 0f;
            UpdateSurpassList();
        }
    }

    void UpdateSurpassList()
    {
        // Reached with an empty list or after the last friend is passed.
        if (nearnestFriend == null)
        {
            noFriendExit = true;
            return;
        }
        var data = GameData.GetInstance();
        float currentScore = data == null ? 0 : data.Score;

        // 大于好友分数,进行超越
        if (currentScore >= nearnestFriend.endlessLevelScore)
        {
            // An equal score counts as passed, and one check passes at most one friend, so a score
            // beyond three friends takes three checks to catch up.
            friendIndex += 1;
            // 超越特效
            SurpassFriend();
            // 判定是否超越到最后了
            if (friendIndex >= friendList.Count)
            {
                nearnestFriend = null;
                noFriendExit = true;
                // An effect that is already running is not restarted; DelayCounter then sees
                // noFriendExit and ends.
                if (currentState != State.Falling)
                {
                    friendIcon.animator.enabled = true;
                    friendIcon.animator.Play(EffectAnimatorState);
                    currentState = State.Falling;
                }
                return;
            }
            // 变动界面
            nearnestFriend = friendList[friendIndex];
            // 进行延迟
            if (currentState != State.Falling)
            {
                friendIcon.animator.enabled = true;
                friendIcon.animator.Play(EffectAnimatorState);
                currentState = State.Falling;
            }
        }
    }
    
    public void UpdateFriendView(StoryModeController.FriendData friendData = null)
    {
        //界面Owner调用
        if (!enableView)
        {
            NGUITools.SetActive(friendIcon.rootNode, false);
            return;
        }
        // A null friend or a used-up list hides the panel.
        if (noFriendExit || friendData == null)
        {
            NGUITools.SetActive(friendIcon.rootNode, false);
        }
        else
        {
            NGUITools.SetActive(friendIcon.rootNode, true);
            friendIcon.endlessScore.text = "分数:" + friendData.endlessLevelScore.ToString();
            friendIcon.friendName.text = friendData.friendName;
            friendIcon.icon.url = friendData.url;
            friendIcon.icon.isPlayer = false;
            friendIcon.icon.avatarAssigned = false;
            friendIcon.icon.DownloadImg();
        }
    }

    void InitFriendData()
    {
        if (DataManager.GetInstance() == null)
            return;
        friendList.Clear();
        var friends = PlayerCharacters.Instance.Friends;
        for (int i = 0, imax = friends.Count; i < imax; ++i)
        {
            // 无数据，无需超越，腾讯平台中比分数
            if (friends[i].curWeekMaxScore == 0)
                continue;
            var data = friends[i];
            var friendData = new StoryModeController.FriendData();
            friendData.endlessLevelScore = (int)data.curWeekMaxScore;
            friendData.friendName = data.name;
            friendData.heroModeMaxLevelId = data.dwMapCurChapterId_H;
            friendData.maxLevelId = data.dwMapCurChapterId;
            friendData.url = data.avatarUrl;  // 使用微信或QQ头像
            friendList.Add(friendData);
        }
        // Sorts in ascending order: scores 300, 100, 200 become 100, 200, 300, so the nearest
        // friend to beat comes first.
        friendList.Sort((left, right) => left.endlessLevelScore.CompareTo(right.endlessLevelScore));
    }

    void SurpassFriend()
    {
        if (!friendIcon.fx)
            return;

        friendIcon.fx.SetActive(true);
        friendIcon.fx.GetComponent<ParticleSystem>().Play();
    }

    void DelayCounter()
    {
        if (currentState != State.Falling)
            return;

        // A different tag means the effect has finished playing.
        if (friendIcon.animator.GetCurrentAnimatorStateInfo(0).tagHash != EffectAnimatorState)
        {
            currentState = State.Refactor;
            if (noFriendExit)
            {
                currentState = State.End;
                NGUITools.SetActive(friendIcon.rootNode, false);
            }
            else
            {
                UpdateFriendView(nearnestFriend);
                // Disabling the animator leaves its last pose, so alpha and position are set back
                // by hand.
                friendIcon.animator.enabled = false;
                friendIcon.animator.GetComponent<UIWidget>().alpha = 1;
                friendIcon.animator.transform.localPosition = originalPosition;
                currentState = State.Counting;
            }
        }
    }

    #region Enums
    public enum State
    {
        /// <summary>
        /// None is the starting value, and Refactor is held only briefly inside DelayCounter before
        /// being overwritten.
        /// </summary>
        None,
        Counting,
        Refactor,
        Falling,
        End,
    }
    #endregion
}
