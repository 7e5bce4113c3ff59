/*
 * Keeps running totals of collected items per ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParkourCollect
{
    public Dictionary<int, int> collectorStastic;

    public ParkourCollect()
    {
        collectorStastic = new Dictionary<int, int>();
    }

    /// <summary>
    /// 收集物品
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="num"></param>
    public void CollectItemByID(int ID, int num)
    {
        // Adds num to an existing total or inserts it as the first value. A negative num lowers
        // the total.
        if (collectorStastic.ContainsKey(ID) == true)
        {
            collectorStastic[ID] = collectorStastic[ID] + num;
        }
        else
        {
            collectorStastic.Add(ID, num);
        }
    }
}
