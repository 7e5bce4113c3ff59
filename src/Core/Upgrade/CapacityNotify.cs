/*
 * Shows the change in FightCapacity between a Sleep and the next WakeUp. Sleep takes the snapshot,
 * WakeUp compares against it, and the label hides itself after showTime seconds. A WakeUp without
 * a preceding Sleep does nothing.
 */
using UnityEngine;

/// <summary>
/// 战斗力变化提示：物品变动期间先休眠，醒来时显示战斗力的增减
/// </summary>
public class CapacityNotify : MonoBehaviour
{
    public static CapacityNotify Instance { get; private set; }

    public UILabel changeLabel;
    public float showTime = 2f;

    private int sleepCapacity;
    private bool sleeping;

    void Awake()
    {
        Instance = this;
        changeLabel.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Sleep()
    {
        // Repeated Sleep calls keep the first snapshot, so the change shown covers the whole
        // sleep.
        if (!sleeping)
        {
            sleeping = true;
            sleepCapacity = (int)DataManager.GetInstance().capacityControl.FightCapacity;
        }
    }

    public void WakeUp()
    {
        if (!sleeping)
        {
            return;
        }
        sleeping = false;
        // Example: a snapshot of 1200 and a current value of 1150 gives -50, shown as "-50"; a
        // current value of 1300 shows "+100".
        int change = (int)DataManager.GetInstance().capacityControl.FightCapacity - sleepCapacity;
        if (change == 0)
        {
            return;
        }
        changeLabel.text = change > 0 ? "+" + change : change.ToString();
        changeLabel.gameObject.SetActive(true);
        // Restarting the timer keeps a new change visible for a full showTime.
        CancelInvoke("Hide");
        Invoke("Hide", showTime);
    }

    void Hide()
    {
        changeLabel.gameObject.SetActive(false);
    }
}
