/*
 * Each time the component is enabled it restarts from the first reward. After an initial delay of
 * openInterval, and then every openInterval seconds, it reports the next reward index through
 * OpenBoxDone. Once the list is used up it stops repeating.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 无尽模式结算开宝箱：逐个打开奖励宝箱，每开一个通知一次
/// </summary>
public class EndlessGameOverOpenBox : MonoBehaviour
{
    public float openInterval = 0.5f;

    public List<EndlessModeStatisticController.EndlessRewardItem> rewardItemList;
    public Action<int> OpenBoxDone;

    private int openIndex;

    void OnEnable()
    {
        openIndex = 0;
        InvokeRepeating("OpenNextBox", openInterval, openInterval);
    }

    void OnDisable()
    {
        CancelInvoke("OpenNextBox");
    }

    void OpenNextBox()
    {
        if (rewardItemList == null || openIndex >= rewardItemList.Count)
        {
            // A null list also stops the repeating call.
            CancelInvoke("OpenNextBox");
            return;
        }
        if (OpenBoxDone != null)
        {
            OpenBoxDone(openIndex);
        }
        openIndex++;
    }
}
