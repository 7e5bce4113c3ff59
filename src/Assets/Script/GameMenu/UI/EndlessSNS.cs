/*
 * Plays a results sequence when the player's recomputed rank number is smaller than the stored old
 * one. It shows the player's tag against each overtaken friend in turn, then a glory page for a
 * rank of 3 or less, and finally loads the MainMenu scene. RankRiseUp compares the ranks and
 * collects up to three overtaken friends. ShowNext takes them from the end of that list, one per
 * animation, and decides what comes next. newRank, oldRank and beyondFriends carry state between
 * these steps.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessSNS : MonoBehaviour {
    public int AnimationPlayCount = 3;
    public GameObject buttonInSurpass;
    public gloryInfo gloryPage;
    public RoleTagInfo upTag;
    public RoleTagInfo downTag;
    public UISprite info_icon;
    const string ANIMATION = "SNS_Endless";
    List<FriendInforData> beyondFriends;
    int newRank, oldRank;
    void Awake() {
        beyondFriends = new List<FriendInforData>();
        gloryPage.root.SetActive(false);
        upTag.root.SetActive(true);
        downTag.root.SetActive(true);
        info_icon.gameObject.SetActive(false);
    }
    void OnEnable() {
        // Without a rank gain, every part is hidden and the scene is left at once.
        if (RankRiseUp()) {
            buttonInSurpass.SetActive(true);
            SetUpTagInfo();
            ShowNext();
        } else {
            info_icon.gameObject.SetActive(false);
            gloryPage.root.SetActive(false);
            upTag.root.SetActive(false);
            downTag.root.SetActive(false);
            Close();
        }
    }
    /// <summary>
    /// RankScore is called between reading oldRankNum and reading RankNum, so the new rank comes
    /// from the recount. Friends are taken from indices newRank up to oldRank minus 1, bounded by
    /// the list size. For example, old 7 and new 3 take indices 3 to 6, which is four friends.
    /// </summary>
    bool RankRiseUp() {
        var result = false;
        var info = PlayerCharacters.Instance;
        oldRank = PlayerCharacters.Instance.oldRankNum;
        PlayerCharacters.Instance.RankScore();
        newRank = PlayerCharacters.Instance.OwnerInfor.RankNum;
        SocialPlatform.Logger.w("oldRank " + oldRank + "  newRank " + newRank);
        if (oldRank - newRank > 0) {
            result = true;
            if (beyondFriends == null)
                beyondFriends = new List<FriendInforData>();
            for (int i = newRank; i < info.Friends.Count && i < oldRank; ++i)
                beyondFriends.Add(info.Friends[i]);
        }
        // Keeps only the first three collected friends; in the example above, indices 3 to 5.
        if (beyondFriends.Count > 3) {
            var newList = new List<FriendInforData>();
            newList.Add(beyondFriends[0]);
            newList.Add(beyondFriends[1]);
            newList.Add(beyondFriends[2]);
            beyondFriends = newList;
        }
        return result;
    }
    /// <summary>
    /// The player's tag shows the new rank, and the avatar image is fetched from its URL.
    /// </summary>
    void SetUpTagInfo() {
        var info = PlayerCharacters.Instance;
        upTag.name.text = info.RoleName;
        upTag.avatar.url = info.RoleAvatarUrl;
        upTag.avatar.avatarAssigned = false;
        upTag.avatar.isPlayer = true;
        upTag.avatar.DownloadImg();
        upTag.score.text = info.CurWeekMaxScore.ToString();
        upTag.rank_normal.text = newRank.ToString();
    }
    /// <summary>
    /// Shows the last remaining overtaken friend and removes it, so successive calls walk the list
    /// backwards; with indices 3 to 5 kept, index 5 comes first.
    /// </summary>
    void SetDownTagInfo() {
        if (beyondFriends == null || beyondFriends.Count == 0)
            return;
        var info = beyondFriends[beyondFriends.Count - 1];
        downTag.name.text = info.name;
        downTag.avatar.url = info.avatarUrl;
        downTag.avatar.avatarAssigned = false;
        downTag.avatar.isPlayer = false;
        downTag.avatar.DownloadImg();
        downTag.score.text = info.curWeekMaxScore.ToString();
        downTag.rank_normal.text = info.RankNum.ToString();
        beyondFriends.RemoveAt(beyondFriends.Count - 1);
    }
    /// <summary>
    /// The rank icon copies the sprite of the matching champion, second or third icon. The N/A
    /// placeholder in the tips template is replaced with the cup name.
    /// </summary>
    void SetGloryPage() {
        buttonInSurpass.SetActive(false);
        info_icon.gameObject.SetActive(false);
        gloryPage.root.SetActive(true);
        gloryPage.title.text = getTitle();
        gloryPage.title_icon.spriteName = gloryPage.getRankIcon(newRank).spriteName;
        gloryPage.tips.text = gloryPage.tips_temp.text.Replace("N/A", getCupName());
    }
    /// <summary>
    /// Ranks other than 1 to 3 give an empty title.
    /// </summary>
    string getTitle() {
        switch (newRank) {
            case 1:
                return "冠军";
            case 2:
                return "亚军";
            case 3:
                return "季军";
            default:
                return string.Empty;
        }
    }
    string getCupName() {
        switch (newRank) {
            case 1:
                return "金冠";
            case 2:
                return "银冠";
            case 3:
                return "铜冠";
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Public so it can be called after each tag animation. With friends left, it shows the next
    /// one and replays the animation. When none remain, the glory page opens once if the rank
    /// changed and newRank is at most 3. The next call finds the page active, hides everything and
    /// loads MainMenu.
    /// </summary>
    public void ShowNext() {
        if (beyondFriends == null || beyondFriends.Count == 0) {
            if (!gloryPage.root.activeInHierarchy
                && newRank != oldRank
                && newRank <= 3) {
                SetGloryPage();
                info_icon.gameObject.SetActive(false);
                upTag.root.SetActive(false);
                downTag.root.SetActive(false);
            } else {
                info_icon.gameObject.SetActive(false);
                gloryPage.root.SetActive(false);
                upTag.root.SetActive(false);
                downTag.root.SetActive(false);
                Close();
            }
        } else {
            SetDownTagInfo();
            PlayAnimation();
        }
    }
    /// <summary>
    /// Rewinds the clip to time 0 at normal speed before playing, so each overtaken friend replays
    /// it from the start.
    /// </summary>
    void PlayAnimation() {
        GetComponent<Animation>()[ANIMATION].time = 0;
        GetComponent<Animation>()[ANIMATION].speed = 1;
        GetComponent<Animation>().Play(ANIMATION);
    }
    /// <summary>
    /// Leaving loads the MainMenu scene instead of deactivating this object.
    /// </summary>
    void Close() {
        Loader.LoadScene("MainMenu");
    }
    [System.Serializable]
    public class RoleTagInfo {
        public GameObject root;
        public RoleAvatarView avatar;
        public UILabel name;
        public UILabel score;
        public UILabel rank_normal;
    }
    [System.Serializable]
    public class gloryInfo {
        public GameObject root;
        public UILabel title;
        public UISprite title_icon;
        public UILabel tips;
        public UILabel tips_temp;
        public UISprite champion;
        public UISprite second;
        public UISprite third;
        /// <summary>
        /// Ranks other than 1 to 3 return title_icon itself.
        /// </summary>
        public UISprite getRankIcon(int rankNum) {
            switch (rankNum) {
                case 1:
                    return champion;
                case 2:
                    return second;
                case 3:
                    return third;
                default:
                    return title_icon;
            }
        }
    }
}
