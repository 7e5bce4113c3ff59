using UnityEngine;
using System.Collections.Generic;

public class EnemyKillStastic
{
    /// <summary>
    /// Int:敌人的ID.  Int:杀死该敌人的数量.
    /// </summary>
    public Dictionary<int, int> stasticList;

    /// <summary>
    /// 初始化哈希表
    /// </summary>
    public EnemyKillStastic()
    {
        stasticList = new Dictionary<int, int>();
    }

    /// <summary>
    /// 添加条目,记录杀死敌人的数量
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="num"></param>
    public void AddKilledNum(int ID, int num)
    {
        if (stasticList.ContainsKey(ID) == true)
        {
            stasticList[ID] = stasticList[ID] + num;
        }
        else
        {
            stasticList.Add(ID, num);
        }
    }

}
