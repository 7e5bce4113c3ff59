/*
 * Battle treasure box. Awake removes the box during early guide steps. A Player entering the
 * trigger enables the animator and freezes time with timeScale 0. OpenDialog reads shop IDs from
 * the parent's TreasureBoxController and opens BattleUIPackage. It chains buyCall callbacks so
 * that finishing an offer either opens the second offer or restores timeScale to 1 and removes the
 * box. No code shown calls OpenDialog, so it is reached by name. Time stays frozen until some
 * buyCall path sets timeScale back to 1.
 */
using UnityEngine;

public class TreasureBoxController : MonoBehaviour {

    public uint ShopID;
    public uint ShopID2;
    public BattleUIPackage.Type PackgeType;
    public BattleUIPackage.Type PackgeType2;
    public Animator anim;
    void Awake()
    {
        // Boxes placed in a scene vanish while the guide ID is 11 or below.
        if(LocalMode.Instance.NewGuideID <= 11)
                Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            anim.enabled = true;
            // Freezing time pauses time-scaled movement and timers; only the buyCall paths in
            // OpenDialog restore it.
            Time.timeScale = 0;
        }
    }

    void OpenDialog()
    {
        // IDs are read from the parent, so the object running this must be a child of a
        // TreasureBoxController; without a parent this throws.
        TreasureBoxController nowController = this.transform.parent.GetComponent<TreasureBoxController>();

        if (LocalMode.Instance.Level == LevelType.LevelIn)
        {
            BaseSingleton<BattleUIPackage>.Instance.OpenUI(nowController.ShopID, nowController.PackgeType);
            BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
            BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
            {
                // A ShopID2 of 0 means no second offer, so completing the first closes the box.
                if (nowController.ShopID2 != 0)
                {
                    if (BaseSingleton<SDKManager>.Instance.PackageType == SDKManager.PackageTypeEnum.NormalDialog)
                    {
                        // Under the normal-dialog package type, the second offer appears only past
                        // this level ID; otherwise the box simply closes.
                        if (LocalMode.Instance.playerInfo.LevelID > 10003)
                        {
                            // The callback that is running is cleared, then replaced with the
                            // final callback after the second UI opens.
                            BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                            BaseSingleton<BattleUIPackage>.Instance.OpenUI(nowController.ShopID2, nowController.PackgeType2);
                            BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                            {
                                Time.timeScale = 1;
                                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                                Destroy(this.gameObject);
                            };
                        }
                        else
                        {
                            BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                            Time.timeScale = 1;
                            Destroy(this.gameObject);
                        }
                    }
                    else
                    {
                        BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                        BaseSingleton<BattleUIPackage>.Instance.OpenUI(nowController.ShopID2, nowController.PackgeType2);
                        BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                        {
                            Time.timeScale = 1;
                            BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                            // An object named "PackageSmall" is kept, so it resumes time and can
                            // trigger again.
                            if (this.gameObject.name != "PackageSmall")
                                Destroy(this.gameObject);
                        };
                    }
                }
                else
                {
                    // Destroy takes effect at frame end, so the remaining lines still run after
                    // it.
                    Destroy(this.gameObject);
                    BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                    Time.timeScale = 1;
                }
            };
        }
        else
        {
            // The int overload of Random.Range returns 0 or 1, so each of the two IDs is chosen
            // half the time.
            BaseSingleton<BattleUIPackage>.Instance.OpenUI(Random.Range(0, 2) < 1 ? (uint)10004 : 10006, BattleUIPackage.Type.Small);
            BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
            BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
            {
                Time.timeScale = 1;
                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                
                if (this.gameObject.name != "PackageSmall")
                    Destroy(this.gameObject);
            };
        }
    }
}
