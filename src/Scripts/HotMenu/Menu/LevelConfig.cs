using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡配置 保存关卡所用的场景名以及全局的配置
/// </summary>
public class LevelConfig : ScriptableObject
{
    /// <summary>
    /// 关卡类型
    /// </summary>
    public enum LevelType
    {
        /// <summary>
        /// The values are explicit because serialized assets store the number, so renumbering would
        /// change existing levels.
        /// </summary>
        NormalLevel = 0, //普通关卡
        BossLevel = 1, //Boss关卡
    }

    /// <summary>
    /// 基本的关卡数据
    /// </summary>
    [System.Serializable]
    public class LevelData
    {       
        //使用的瓦片贴
        public int tileset;
        //对应的场景名称
        public string sceneName;
        //关卡类型
        public LevelType levelType;
    }

    //战争模式  所有关卡按顺序进行配置
    public List<LevelData> levelDataList = new List<LevelData>();
    //无尽模式
    public List<LevelGroup> endlessLevelGroups = new List<LevelGroup>();


    //一个关卡组
    [System.Serializable]
    public class LevelGroup
    {
        public int groupIndex = 0;
        //组名
        public string groupName;

        //当前组 场景列表
        public List<string> sceneList = new List<string>();
        //当前组进入下一个组的名称
        public string nextGroupName;

    }
    //无尽模式开始的分组名
    public string startGroupName;

    /// <summary>
    /// 获取某个Group下所有关卡场景
    /// </summary>
    /// <param name="groupName"></param>
    /// <returns></returns>
    public List<string> GetSceneListInGroup(string groupName)
    {
        foreach (LevelGroup levelGroup in endlessLevelGroups)
        {
            if (levelGroup.groupName == groupName)
            {
                // This returns the stored list itself, so changing it changes the loaded asset in
                // memory.
                return levelGroup.sceneList;
            }
        }

        // Returns null when no group matches. If names are duplicated, the first matching group
        // wins.
        return null;
    }
}
