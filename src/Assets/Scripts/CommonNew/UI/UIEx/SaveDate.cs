/*
 * Fetches a network time once when the object wakes and keeps it in a static property, falling
 * back to the local clock when the response is empty. Also holds a static goal value that ranking
 * cards share.
 */
using UnityEngine;
using System.Collections;
using System;
public class SaveDate : BaseSingleton<SaveDate>
{
    public string timeURL = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";
    /// <summary>
    /// Static, so every card reads and writes one value for the process lifetime; 0 means not yet
    /// generated.
    /// </summary>
    private static int goal = 0;
    public static int Goal
    {
        get { return goal; }
        set { goal = value; }
    }
    public static DateTime CurrentTime
    {
        get;
        set;
    }
    void Awake()
    {
        StartCoroutine(GetTime());
    }
    IEnumerator GetTime()
    {
        WWW www = new WWW(timeURL);
        yield return www;
        if (www.text != string.Empty)
        {
            string timeStr = www.text.Substring(2);
            DateTime time = DateTime.MinValue;
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            time = startTime.AddMilliseconds(Convert.ToDouble(timeStr));
            CurrentTime = time;
            Debug.LogError("联网成功,当前网络时间:" + CurrentTime);
        }
        else
        {
            CurrentTime = DateTime.Now;
            Debug.LogError("联网失败,当前本地时间:" + CurrentTime);
        }
    }
}
