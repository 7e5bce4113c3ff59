/*
 * Setting Hero shows its current exp and the gold needed for the next level, and shows the
 * max-level tip only while the hero is at max level.
 */
using UnityEngine;
using Growth;

/// <summary>
/// 角色强化页：当前经验与升级所需金币
/// </summary>
public class StrengthenTabView : MonoBehaviour
{
    public UILabel exp;
    public UILabel nextLevelGold;
    public GameObject maxLevelTips;

    public Hero Hero
    {
        set
        {
            exp.text = value.CurrentExp.ToString();
            nextLevelGold.text = value.NextLevelGold.ToString();
            maxLevelTips.SetActive(value.isMaxLevel);
        }
    }
}
