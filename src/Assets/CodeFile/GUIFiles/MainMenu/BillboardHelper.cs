/*
 * Pushes the billboard panel as a modal through MenuController, and when the show is automatic it
 * does so at most once per local day, keeping the last shown day in PlayerPrefs.
 */
using System;
using UnityEngine;

/// <summary>
/// 公告板：每天自动弹出一次，也可以从主界面点开
/// </summary>
public class BillboardHelper
{
    private const string ShowDateKey = "BillboardShowDate";

    private static BillboardHelper instance;

    public static BillboardHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BillboardHelper();
            }
            return instance;
        }
    }

    /// <summary>
    /// 今天还没有显示过公告
    /// </summary>
    public bool NeedShow
    {
        get { return PlayerPrefs.GetString(ShowDateKey) != DateTime.Now.ToString("yyyy-MM-dd"); }
    }

    public void ShowBillboard(bool autoShow, bool clickShow)
    {
        // A manual open always shows the panel and still records today, so it suppresses that
        // day's automatic show.
        if (autoShow && !NeedShow)
        {
            return;
        }
        PlayerPrefs.SetString(ShowDateKey, DateTime.Now.ToString("yyyy-MM-dd"));
        MenuController.GetInstance().PushPanel("BillboardPanel", MenuController.PanelMode.Modal);
    }
}
