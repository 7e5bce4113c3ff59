/*
 * Persists player progress in PlayerPrefs through Save and Get, which keep ints as ints and
 * everything else as text. The bag, equipment, role levels, tasks and levels each live as one
 * int-to-int dictionary under a fixed key. Read parses that dictionary from "key|value/key|value"
 * text and Write joins it back, so each save reads the whole string, changes it and writes it
 * again. Bag items 101 to 103 add to their own int keys instead, and owned actors are a
 * slash-separated id list kept beside a "CurrentActor" int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using gamedef;

/// <summary>
/// 存档: 数值和文本按key存在PlayerPrefs中;
/// 背包(Bag), 装备(Equip), 角色等级(RoleLvl), 拥有的角色(Actor), 任务(Task), 关卡(Level) 存成 "a|b/a|b" 形式的文本
/// </summary>
public class SaveDataManager : BaseSingleton<SaveDataManager>
{
    /// <summary>
    /// Mark.Gold is the same key that bag item 102 adds to, so Get&lt;int&gt;(Mark.Gold) reads the
    /// gold total that SaveBagData keeps.
    /// </summary>
    public class Mark
    {
        public const string IsOut = "IsOut";
        public const string FirstRecharge = "FirstRecharge";
        public const string BattlePackage = "BattlePackage";
        public const string Gold = "Gold";
    }

    public enum LevelType
    {
        Unlock = 0,
        Complete = 1,
    }

    public class BagData
    {
        public int ID;
        public int Count;

        public BagData() { }

        public BagData(int id, int count)
        {
            ID = id;
            Count = count;
        }
    }

    public class EquipData
    {
        public int ID;          // 武器等级表ID
        public int isUsed;      // EquipType

        public EquipData(int id, int isUsed)
        {
            ID = id;
            this.isUsed = isUsed;
        }

        /// <summary>
        /// Gives the WepId of ID's row in the equipment level table. With no row it falls back to
        /// ID as text, so equipment matching then compares raw IDs.
        /// </summary>
        public string WepId
        {
            get
            {
                EquipLevelDefine def = EquipLevelConfigHelper.Instance.Get(ID.ToString());
                return def == null ? ID.ToString() : def.WepId;
            }
        }
    }

    public class ActorData
    {
        public int roleLvlID;   // 角色等级表ID
        public int roleId;      // 0 时由角色等级表得出

        public ActorData(int roleLvlID, int roleId)
        {
            this.roleLvlID = roleLvlID;
            this.roleId = roleId;
        }
    }

    public class LevelData
    {
        public uint levelID;
        public LevelType type;
        public int starCount;

        public LevelData(uint levelID, LevelType type, int starCount)
        {
            this.levelID = levelID;
            this.type = type;
            this.starCount = starCount;
        }
    }

    public class TaskData
    {
        // 未完成存为 NotComplete, 读时也叫 Undone 或 Cannel (EndlessWinController)
        public enum TaskState
        {
            NotComplete = 0,
            Undone = 0,
            Cannel = 0,
            Complete = 1,
            Received = 2,
        }

        public int ID;
        public TaskState state;

        public TaskData(int id, TaskState state)
        {
            ID = id;
            this.state = state;
        }
    }

    // 背包中的这几种道具就是玩家的体力, 铜钱, 元宝
    private static readonly Dictionary<int, string> currencyKeys = new Dictionary<int, string>
    {
        { 101, "Energy" }, { 102, "Gold" }, { 103, "Diamond" },
    };

    /// <summary>
    /// Only int goes to SetInt; every other type, uint and float included, is saved as text by
    /// Convert.ToString. Such a value must therefore be read back through Get with that same
    /// non-int type.
    /// </summary>
    public void Save<T>(T value, string key)
    {
        if (value is int)
        {
            PlayerPrefs.SetInt(key, (int)(object)value);
        }
        else
        {
            PlayerPrefs.SetString(key, Convert.ToString(value));
        }
    }

    /// <summary>
    /// A missing int key reads 0. For any other T, the stored text (empty when the key is missing)
    /// goes through Convert.ChangeType, which throws when the text is not a valid T, e.g. a missing
    /// key read as float.
    /// </summary>
    public T Get<T>(string key)
    {
        if (typeof(T) == typeof(int))
        {
            return (T)(object)PlayerPrefs.GetInt(key);
        }
        return (T)Convert.ChangeType(PlayerPrefs.GetString(key, string.Empty), typeof(T));
    }

    public void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    #region 背包
    public void SaveBagData(BagData data)
    {
        string currency;
        if (currencyKeys.TryGetValue(data.ID, out currency))
        {
            // Items 101, 102 and 103 add their Count to their own currency key and never enter the
            // bag string, so GetBagData gives null for them.
            Save(Get<int>(currency) + data.Count, currency);
            return;
        }
        Dictionary<int, int> bag = Read("Bag");
        int count;
        bag.TryGetValue(data.ID, out count);
        count += data.Count;
        // Count is a change, not a total: with 5 of item 7 saved, BagData(7, -5) leaves 0 and
        // removes the entry, while BagData(7, 2) stores 7.
        if (count > 0)
        {
            bag[data.ID] = count;
        }
        else
        {
            bag.Remove(data.ID);
        }
        Write("Bag", bag);
    }

    public BagData GetBagData(int id)
    {
        int count;
        return Read("Bag").TryGetValue(id, out count) ? new BagData(id, count) : null;
    }
    #endregion

    #region 装备
    // 同一把武器(WepId相同)只存一条
    public void SaveEquipData(EquipData data)
    {
        List<EquipData> list = GetAllEquipListData();
        string wepId = data.WepId;
        // Rows are matched by WepId, not by ID, so saving another level of the same weapon
        // replaces the row of its old level.
        list.RemoveAll(e => e.WepId == wepId);
        list.Add(data);
        Dictionary<int, int> equips = new Dictionary<int, int>();
        foreach (EquipData e in list)
        {
            equips[e.ID] = e.isUsed;
        }
        Write("Equip", equips);
    }

    public List<EquipData> GetAllEquipListData()
    {
        List<EquipData> list = new List<EquipData>();
        foreach (KeyValuePair<int, int> e in Read("Equip"))
        {
            list.Add(new EquipData(e.Key, e.Value));
        }
        return list;
    }

    public EquipData GetEquipData(string wepId)
    {
        return GetAllEquipListData().Find(e => e.WepId == wepId);
    }

    // 角色穿戴中的武器 (WepId = 角色ID * 10 + 武器序号)
    public EquipData GetUsedEquipData(int roleId)
    {
        // Drops the last character of WepId and compares the rest with the role id, so WepId "123"
        // belongs to role 12. Returns the first worn match, or null.
        return GetAllEquipListData().Find(e => e.isUsed == (int)EquipType.OnUse && e.WepId.Length > 1
            && e.WepId.Substring(0, e.WepId.Length - 1) == roleId.ToString());
    }
    #endregion

    #region 角色
    public void SaveActorData(ActorData data)
    {
        int roleId = data.roleId;
        if (roleId == 0)
        {
            RoleLevelDefine def = RoleLevelConfigHelper.Instance.Get(data.roleLvlID.ToString());
            // With no table row the entry is stored under role 0; a RoleId that is not a number
            // makes int.Parse throw.
            roleId = def == null ? 0 : int.Parse(def.RoleId);
        }
        Dictionary<int, int> actors = Read("RoleLvl");
        // There is one entry per role, so saving another level row of that role replaces the old
        // one.
        actors[roleId] = data.roleLvlID;
        Write("RoleLvl", actors);
    }

    public ActorData GetActorData(string roleId)
    {
        int id = int.Parse(roleId);
        int roleLvlID;
        return Read("RoleLvl").TryGetValue(id, out roleLvlID) ? new ActorData(roleLvlID, id) : null;
    }

    public void SavePlayerActor(uint actorId)
    {
        if (!HasPlayerActor(actorId))
        {
            string actors = Get<string>("Actor");
            // The first id is stored alone and later ones after a slash, e.g. "3" and then "3/7".
            Save(actors == string.Empty ? actorId.ToString() : actors + "/" + actorId, "Actor");
        }
        // Runs whether or not the actor was new, so this call always makes it the current actor.
        Save((int)actorId, "CurrentActor");
    }

    public bool HasPlayerActor(uint actorId)
    {
        // Matches whole tokens only: in "3/17", 1 and 7 are not found, but 17 is.
        return Array.IndexOf(Get<string>("Actor").Split('/'), actorId.ToString()) >= 0;
    }
    #endregion

    #region 任务
    public void SaveTaskData(TaskData data)
    {
        Dictionary<int, int> tasks = Read("Task");
        tasks[data.ID] = (int)data.state;
        Write("Task", tasks);
    }

    public TaskData GetTaskData(int id)
    {
        int state;
        return Read("Task").TryGetValue(id, out state) ? new TaskData(id, (TaskData.TaskState)state) : null;
    }
    #endregion

    #region 关卡
    public void SaveLevelData(LevelData data)
    {
        Dictionary<int, int> levels = Read("Level");
        // Packs the level as type * 100 + stars, so Complete with 3 stars stores 103. The reader
        // splits it with / 100 and % 100, which means stars must stay within 0 to 99.
        levels[(int)data.levelID] = (int)data.type * 100 + data.starCount;
        Write("Level", levels);
    }

    public LevelData GetLevelData(uint levelID)
    {
        return GetUnlockAllLevelData().Find(l => l.levelID == levelID);
    }

    // 已到达的最后一关
    public LevelData GetCurrentLevelData()
    {
        LevelData current = null;
        foreach (LevelData data in GetUnlockAllLevelData())
        {
            // Takes the highest levelID whatever its type; with no saved levels the result stays
            // null.
            if (current == null || data.levelID > current.levelID)
            {
                current = data;
            }
        }
        return current;
    }

    public List<LevelData> GetUnlockAllLevelData()
    {
        List<LevelData> list = new List<LevelData>();
        foreach (KeyValuePair<int, int> l in Read("Level"))
        {
            list.Add(new LevelData((uint)l.Key, (LevelType)(l.Value / 100), l.Value % 100));
        }
        return list;
    }
    #endregion

    // "a|b/a|b" <-> 有序的字典 (背包的格式, PropItemForBattleBag 按此读取)
    private Dictionary<int, int> Read(string key)
    {
        Dictionary<int, int> result = new Dictionary<int, int>();
        // A missing key reads as empty text, which gives an empty dictionary. Each item must be
        // two integers joined by '|', or parsing throws, and a repeated key keeps its last value.
        foreach (string item in Get<string>(key).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = item.Split('|');
            result[int.Parse(pair[0])] = int.Parse(pair[1]);
        }
        return result;
    }

    private void Write(string key, Dictionary<int, int> values)
    {
        List<string> items = new List<string>();
        foreach (KeyValuePair<int, int> v in values)
        {
            items.Add(v.Key + "|" + v.Value);
        }
        Save(string.Join("/", items.ToArray()), key);
    }
}
