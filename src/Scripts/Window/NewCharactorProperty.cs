/*
 * Setting Hero copies its level as current/max, its star count and its HP into the labels; the
 * hero itself is not kept.
 */
using UnityEngine;
using Growth;

/// <summary>
/// 角色属性：等级、星级、生命
/// </summary>
public class NewCharactorProperty : MonoBehaviour
{
    public UILabel level;
    public UILabel star;
    public UILabel hp;

    public Hero Hero
    {
        set
        {
            level.text = value.CurrentLevel + "/" + value.CurrentMaxLevel;
            star.text = value.CurrentStar.ToString();
            hp.text = value.HP.ToString();
        }
    }
}
