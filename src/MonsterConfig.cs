/*
 * Stores a serializable list pairing level indices with monster levels as a ScriptableObject
 * asset.
 */
using UnityEngine;
using System.Collections.Generic;



public class MonsterConfig : ScriptableObject
{
    [System.Serializable]
    public class MonsterData
    {
        public int levelIndex;
        public int monsterLevel;
        
    }
    public List<MonsterData> configData = new List<MonsterData>();

}
