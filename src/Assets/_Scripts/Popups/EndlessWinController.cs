/*
 * Fills the endless-mode win panel and applies its rewards. Show boosts the run's score and gold
 * by the player's bonus rates, shows both, adds the boosted gold to the saved "Gold" value, and
 * marks tasks 1001 and 2003 complete when they are in the Cannel state. It first opens a package
 * dialog chain chosen by the SDK package type. The Ok button hides the panel and shows the
 * settlement lucky draw.
 */
using System;
using UnityEngine;

public class EndlessWinController : MonoBehaviour {

    public GameObject effect;
    private UILabel score;
    private UILabel addScore;
    private UILabel gold;
    private UILabel addGold;
    private GameObject ok;

    void Awake() {
        this.score = UITools.RecursiveSearch(transform, "ScoreValue").GetComponent<UILabel>();
        this.addScore = UITools.RecursiveSearch(transform, "ScoreValueAdd").GetComponent<UILabel>();
        this.gold = UITools.RecursiveSearch(transform, "GoldValue").GetComponent<UILabel>();
        this.addGold = UITools.RecursiveSearch(transform, "GoldValueAdd").GetComponent<UILabel>();
        // Searches only direct children of this transform, unlike the recursive searches above it.
        this.ok = transform.FindChild("Ok").gameObject;
    }

    void Start() {
        UIEventListener.Get(this.ok).onClick = go => {
            // Hides this panel and hands off to the lucky draw on the SettlementController
            // singleton.
            this.gameObject.SetActive(false);
            BaseSingleton<SettlementController>.Instance.luckDraw.gameObject.SetActive(true);
        };
    }

    /// <summary>
    /// Each call adds the boosted gold to the saved total again, so it should run once per win.
    /// </summary>
    public void Show() {
        OpenPackageDialog();
        //分数
        int scoreNumber = GameData.GetInstance().Score;
        // The bonus is truncated to an int. For example, score 1000 with ScoreAdd 0.2 gives 1000 +
        // 200 = 1200.
        scoreNumber += (int)(scoreNumber * LocalMode.Instance.playerInfo.ScoreAdd);
        score.text = scoreNumber.ToString();
        // The rate is shown as a percentage followed by ")"; for example, 0.2 becomes "20%)".
        addScore.text = (LocalMode.Instance.playerInfo.ScoreAdd * 100) + "%)";
        //金币
        int goldNumber = GameData.GetInstance().CoinNumber;
        // Gold uses the same rule. For example, 150 coins with CoinAdd 0.1 gives 150 + 15 = 165.
        goldNumber += (int)(goldNumber * LocalMode.Instance.playerInfo.CoinAdd);
        gold.text = goldNumber.ToString();
        addGold.text = (LocalMode.Instance.playerInfo.CoinAdd * 100) + "%)";

        //通报各系统结算模式成功 完成任务成就等
        int savedGold = BaseSingleton<SaveDataManager>.Instance.Get<int>("Gold");
        // Reads the stored gold and writes back the sum, so the shown boosted amount is what gets
        // credited.
        BaseSingleton<SaveDataManager>.Instance.Save<int>(savedGold + goldNumber, "Gold");
        //显示特效
        effect.SetActive(true);
        //无尽模式一次助手（有尽助手）
        if (BaseSingleton<SaveDataManager>.Instance.GetTaskData(1001).state == SaveDataManager.TaskData.TaskState.Cannel) {
            // Only tasks still in the Cannel state change to Complete; tasks in any other state
            // are left as they are.
            BaseSingleton<SaveDataManager>.Instance.SaveTaskData(new SaveDataManager.TaskData(1001, SaveDataManager.TaskData.TaskState.Complete));
        }
        //闯关第三章关卡
        if (BaseSingleton<SaveDataManager>.Instance.GetTaskData(2003).state == SaveDataManager.TaskData.TaskState.Cannel) {
            BaseSingleton<SaveDataManager>.Instance.SaveTaskData(new SaveDataManager.TaskData(2003, SaveDataManager.TaskData.TaskState.Complete));
        }
    }

    private void OpenPackageDialog() {
        // MoreDialog and LessDialog run the same chain. NormalDialog and any other type open
        // nothing.
        switch (BaseSingleton<SDKManager>.Instance.PackageType) {
            case SDKManager.PackageTypeEnum.MoreDialog:
                // Opens package 10014. After one purchase, buyCall opens a second package, then
                // swaps itself for a handler that only clears buyCall, so at most two packages
                // appear.
                BaseSingleton<BattleUIPackage>.Instance.OpenUI(10014,BattleUIPackage.Type.Small,false);
                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                BaseSingleton<BattleUIPackage>.Instance.buyCall = () => {
                    // Random.Range with int arguments returns 0 or 1, so 10004 and 10006 are each
                    // chosen about half the time.
                    BaseSingleton<BattleUIPackage>.Instance.OpenUI((uint)(UnityEngine.Random.Range(0, 2) < 1 ? 10004 : 10006), BattleUIPackage.Type.Small, false);
                    BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                    BaseSingleton<BattleUIPackage>.Instance.buyCall = () => {
                        BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                    };
                };
                break;
            case SDKManager.PackageTypeEnum.LessDialog:
                BaseSingleton<BattleUIPackage>.Instance.OpenUI(10014, BattleUIPackage.Type.Small, false);
                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                BaseSingleton<BattleUIPackage>.Instance.buyCall = () => {
                    BaseSingleton<BattleUIPackage>.Instance.OpenUI((uint)(UnityEngine.Random.Range(0, 2) < 1 ? 10004 : 10006), BattleUIPackage.Type.Small, false);
                    BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                    BaseSingleton<BattleUIPackage>.Instance.buyCall = () => {
                        BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                    };
                };
                break;
            case SDKManager.PackageTypeEnum.NormalDialog:
                break;
            default:
                break;
        }
    }
}
