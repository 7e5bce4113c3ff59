/*
 * Toggles attack hint objects: Init hides them all, and EnableIndicator shows only those whose
 * object name equals the given name.
 */
using UnityEngine;

/// <summary>
/// 攻击指示器: 敌人攻击前显示即将投出的武器对应的提示, 指示器名字与武器预制体名字相同
/// </summary>
public class Indicator : MonoBehaviour
{
    public GameObject[] indicators;

    public void Init()
    {
        foreach (GameObject indicator in indicators)
        {
            indicator.SetActive(false);
        }
    }

    public void EnableIndicator(string name)
    {
        foreach (GameObject indicator in indicators)
        {
            // An unknown name hides every indicator.
            indicator.SetActive(indicator.name == name);
        }
    }
}
