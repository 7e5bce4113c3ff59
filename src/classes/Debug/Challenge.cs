/*
 * Keeps per-challenge-ID totals. AddChallegeNum adds Num to an existing entry or inserts it as the
 * first value, and the public dictionary exposes the totals directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge
{
    /// <summary>
    /// 挑战Id到数量的map
    /// </summary>
    public Dictionary<int, int> challengeStastic;

    public Challenge()
    {
        challengeStastic = new Dictionary<int, int>();
    }

    public void AddChallegeNum(int ID, int Num)
    {
        if (challengeStastic.ContainsKey(ID) == true)
        {
            challengeStastic[ID] = challengeStastic[ID] + Num;
        }
        else
        {
            challengeStastic.Add(ID, Num);
        }
    }
}
