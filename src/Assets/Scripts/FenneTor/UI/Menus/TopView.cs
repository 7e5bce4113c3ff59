/*
 * Shows the gold and diamond totals from PlayerCharacters.Instance.PlayerBag and counts the labels
 * toward new values over several frames. Start copies the bag values without animation. Update
 * notices a changed bag value and computes a per-frame step. It then moves the shown value by that
 * step until it lands on the target, activating a spark object when a value rises.
 */
using UnityEngine;
using OvSDKUtilFunc;

public class TopView : MonoBehaviour
{
    public UILabel goldNum;
    public UILabel diamondNum;
    public GameObject staminaParent;
    public GameObject staminaPrefab;
    public GameObject goldSpark;
    public GameObject diamondSpark;

    //当前体力
    public int curStamina=0;

    private int curRoleMoney = 0;
    private int targetGold=0;
    private int deltaGold=0;

    private int curDiamond = 0;
    private int targetDiamond = 0;
    private int deltaDiamond = 0;

    /// <summary>
    /// Seconds a counting animation aims to take; the step is the change divided by the number of
    /// frames that fit in it.
    /// </summary>
    public float countDuration = 1.5f;

    void Start()
    {
        targetGold= curRoleMoney = (int)PlayerCharacters.Instance.PlayerBag.RoleMoney;
        goldNum.text = curRoleMoney.ToString("N0");
        targetDiamond = curDiamond = (int)PlayerCharacters.Instance.PlayerBag.RoleDiamond;
        diamondNum.text = curDiamond.ToString("N0");
    }

    void Update()
    {
        if (PlayerCharacters.Instance == null || PlayerCharacters.Instance.PlayerBag == null) return;

        if (targetGold != PlayerCharacters.Instance.PlayerBag.RoleMoney)
        {
            targetGold = (int)PlayerCharacters.Instance.PlayerBag.RoleMoney;

            // Example: a rise from 1,000 to 101,000 at 60 fps gives 90 frames and a step of 1,111.
            // A rise of 200 gives a step of 2, which is raised to 500, so it lands in one frame.
            float count = countDuration/Time.deltaTime;
            deltaGold = count == 0?0:(int)((targetGold - curRoleMoney) / count);
            if(Mathf.Abs(deltaGold) <500)
            {
                //由于数值太小，给个上限
                deltaGold = targetGold - curRoleMoney > 0? 500 : -500;
            }

            if (targetGold - curRoleMoney > 0)
            {
                goldSpark.SetActive(true);
            }
        }

        if (targetDiamond != PlayerCharacters.Instance.PlayerBag.RoleDiamond)
        {
            targetDiamond = (int)PlayerCharacters.Instance.PlayerBag.RoleDiamond;

            float count = countDuration / Time.deltaTime;
            // A change smaller than the frame count gives 0 here, which the next check turns into
            // plus or minus 5.
            deltaDiamond = Mathf.Abs(targetDiamond - curDiamond) < count ? 0 :(int)((targetDiamond - curDiamond) / count);
            if (Mathf.Abs(deltaDiamond) < 5)
            {
                //由于数值太小，给个上限
                deltaDiamond = targetDiamond - curDiamond > 0 ? 5 : -5;
            }

            if (targetDiamond - curDiamond > 0)
            {
                diamondSpark.SetActive(true);
            }
        }

        // Steps from the shown value toward the target, snapping when the remaining gap is no
        // larger than one step. The step is recomputed from the shown value whenever the target
        // changes mid-count.
        if (curRoleMoney != targetGold)
        {
            if (Mathf.Abs(targetGold - curRoleMoney) <= Mathf.Abs(deltaGold))
            {
                curRoleMoney = targetGold;
            }
            else if (deltaGold > 0)
            {
                curRoleMoney += Mathf.Abs(deltaGold);
            }
            else
            {
                curRoleMoney -= Mathf.Abs(deltaGold);
            }
            goldNum.text = curRoleMoney.ToString("N0");
        }
        if (curDiamond != targetDiamond)
        {
            if (Mathf.Abs(targetDiamond - curDiamond) <= Mathf.Abs(deltaDiamond))
            {
                curDiamond = targetDiamond;
            }
            else if (deltaDiamond > 0)
            {
                curDiamond += Mathf.Abs(deltaDiamond);
            }
            else
            {
                curDiamond -= Mathf.Abs(deltaDiamond);
            }
            diamondNum.text = curDiamond.ToString("N0");
        }
    }
}
