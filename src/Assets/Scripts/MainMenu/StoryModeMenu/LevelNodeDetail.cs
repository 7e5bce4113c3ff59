/*
 * Fills the level detail panel from a story level node and passes the start click back to the
 * story controller. The title numbers levels from one in Chinese numerals, and star objects are
 * shown up to the node's rating.
 */
using UnityEngine;

/// <summary>
/// 关卡详情面板：关卡名、评星、体力消耗、Boss，点开始进入关卡
/// </summary>
public class LevelNodeDetail : MonoBehaviour
{
    private static readonly string[] chineseDigits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

    public UILabel levelName;
    public UILabel levelDesc;
    public UILabel staminaConsume;
    public UISprite bossIcon;
    public GameObject[] stars;

    internal StoryModeController viewController;

    private StoryModeController.LevelNode levelNode;

    /// <summary>
    /// 数字转成中文写法，如 12 -> 十二，105 -> 一百零五
    /// </summary>
    public static string ConvertNumberToChinese(int number)
    {
        if (number < 10)
        {
            // Single digits, 0 included, map straight to the table.
            return chineseDigits[number];
        }
        if (number < 100)
        {
            // Teens drop the leading one, so 12 gives 十二 and 25 gives 二十五. A zero ones digit is
            // left off, so 30 gives 三十.
            return (number >= 20 ? chineseDigits[number / 10] : string.Empty) + "十" + (number % 10 != 0 ? chineseDigits[number % 10] : string.Empty);
        }
        int rest = number % 100;
        // A remainder of 0 adds nothing. A remainder of 1–9 adds 零 and the digit, as in 105. A
        // remainder of 10–19 adds 一 before 十, so 110 gives 一百一十. Larger remainders recurse, so 125
        // gives 一百二十五.
        string tail = rest == 0 ? string.Empty : (rest < 10 ? "零" + chineseDigits[rest] : (rest < 20 ? "一" : string.Empty) + ConvertNumberToChinese(rest));
        return chineseDigits[number / 100] + "百" + tail;
    }

    public void Show(StoryModeController.LevelNode node)
    {
        levelNode = node;
        // levelNodeID starts at zero, so ID 0 is shown as level 一.
        levelName.text = string.Format("第{0}关·{1}", ConvertNumberToChinese(node.levelNodeID + 1), node.levelName);
        levelDesc.text = node.levelDesc;
        staminaConsume.text = node.staminaConsume.ToString();
        bossIcon.spriteName = node.bossIcon;
        for (int i = 0; i < stars.Length; i++)
        {
            // With appraiseLevel 2 and three stars, the first two are shown.
            stars[i].SetActive(i < node.appraiseLevel);
        }
        NGUITools.SetActive(gameObject, true);
    }

    public void OnClickStart()
    {
        viewController.LoadGameLevel(levelNode);
    }

    public void OnClickClose()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
