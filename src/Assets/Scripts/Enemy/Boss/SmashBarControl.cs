/*
 * Drives the struggle bar UI through one lazily found scene instance. It shows or hides root,
 * writes a time string prepared by the caller, and sets the slider to a ratio clamped to 0..1.
 */
using UnityEngine;

/// <summary>
/// 挣扎条: 骑士BOSS压制玩家时显示剩余时间和双方力量比例
/// </summary>
public class SmashBarControl : MonoBehaviour
{
    public GameObject root;
    public UILabel timeLabel;
    public UISlider ratioSlider;

    private static SmashBarControl instance;

    public static SmashBarControl GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(SmashBarControl)) as SmashBarControl;
            if (!instance)
            {
                GameDebug.Log("Can not find SmashBarControl instance");
            }
        }
        return instance;
    }

    void OnDisable()
    {
        // Clearing the cache on disable makes the next GetInstance search the scene again rather
        // than hand back this disabled object.
        instance = null;
    }

    public void EnableSmashBar(bool enable)
    {
        root.SetActive(enable);
    }

    public void SetTime(string time)
    {
        timeLabel.text = time;
    }

    public void SetRatio(float ratio)
    {
        // Out-of-range values are clamped, so 1.4 shows a full bar and -0.2 an empty one.
        ratioSlider.value = Mathf.Clamp01(ratio);
    }
}
