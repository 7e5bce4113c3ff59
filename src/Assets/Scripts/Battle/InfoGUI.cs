/*
 * Holds the battle HUD's full-screen mask and HP label, plus a helper that lets callers refresh a
 * label only when its cached number has changed.
 */
using UnityEngine;

/// <summary>
/// 战斗信息界面: 全屏遮罩(弹出购买, 复活等对话框时挡住操作)和生命显示
/// </summary>
public class InfoGUI : MonoBehaviour
{
    [System.Serializable]
    public class CountDownInfo
    {
        public UILabel hpText;
    }

    public GameObject maskAll;
    public CountDownInfo countDown;

    /// <summary>
    /// 数值有变化时记下新值并返回真, 界面只在数值变化时刷新
    /// </summary>
    public static bool CheckUpdateNeeded(ref int refNum, int curNum)
    {
        if (refNum == curNum)
            return false;

        refNum = curNum;
        return true;
    }
}
