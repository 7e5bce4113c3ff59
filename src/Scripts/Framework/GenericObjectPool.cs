/*
 * Pools copies of registered prefabs in two ways: preloaded prefabs get a fixed number of inactive
 * copies made up front in Init, while dynamic prefabs are instantiated on demand and, once freed,
 * kept idle until a per-prefab lifetime runs out or a cap on idle copies is hit. Register calls
 * fill the config lists, Init turns them into groups keyed by the prefab's instance ID plus
 * reverse maps from each copy to its group, and GetObject and FreeObject route through those maps.
 * Update ages idle dynamic copies each frame. CleanUp destroys all tracked copies and empties the
 * configs, so registration and Init must run again afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 通用对象池
/// 支持2类对象：预分配和动态管理（指定生存时间和最大可用数）
/// 暂时只支持根GameObject
/// </summary>
public class GenericObjectPool : MonoBehaviour
{   
    // 预分配对象父节点
    public Transform preloadNode;
    // 动态对象
    public Transform dynamicNode;
    // Debug flag
    public bool enableDebug = false;
    // preload配置结构
    [System.Serializable]
    public class PreloadConfig
    {   
        public GameObject prefab;
        /// <summary>
        /// Number of copies InitPreload instantiates; registering the same prefab again adds to it.
        /// </summary>
        public int count;

    }
    // dynamic配置结构
    // 生存时间超时 或者 最大可用数超出 都会析构
    [System.Serializable]
    public class DynamicConfig
    {   
        // Recyle after life, <0 means live forever
        // Max free number
        public GameObject prefab;
        /// <summary>
        /// Seconds an idle copy survives after being freed; a negative value turns its timer off,
        /// and 0 lets it go on the next Update.
        /// </summary>
        public float lifeTime;
        /// <summary>
        /// Idle copies allowed before a freed copy is destroyed instead of kept; with 3 and three
        /// copies already idle, a fourth freed copy is destroyed.
        /// </summary>
        public int maxFreeNumber;
    }
    private List<PreloadConfig> preloadConfigList = new List<PreloadConfig>();
    private List<DynamicConfig> dynamicConfigList = new List<DynamicConfig>();

    // PreloadGroup存放某个配置下的信息 有点类似增加计数
    public class PreloadGroup
    {
        /// <summary>
        /// Every copy made for this prefab, in use or idle; freeList is a separate copy, so handing
        /// objects out never shrinks this list.
        /// </summary>
        public List<GameObject> instanceList = new List<GameObject>();
        /// <summary>
        /// Built in InitPreload from instanceList; GetPreloadedObject takes from its front and
        /// FreePreloadedObject appends to it.
        /// </summary>
        public List<GameObject> freeList;
        public PreloadConfig config;
    }

    // DynamicGroup同上 不过可能有生存时间和数量限制
    public class DynamicGroup
    {
        // A list of free instances
        public List<DynamicItem> instanceList = new List<DynamicItem>();
        public DynamicConfig config;
    }

    // DynamicItem保存动态对象及生存时间
    public class DynamicItem
    {
        public GameObject instance;
        /// <summary>
        /// False when lifeTime is negative, so UpdateDynamicObjects skips the countdown and the
        /// copy stays idle until reused or cleaned up.
        /// </summary>
        public bool updateTimer;
        // Still alive timer
        public float timer;
    }

    // 预分配组 prefab.GetInstanceID()映射
    private Dictionary<int, PreloadGroup> preloadGroupDictionary;
    /// <summary>
    /// Maps each preloaded copy back to its group so FreeObject can tell which pool it belongs to;
    /// copies stay here whether handed out or idle.
    /// </summary>
    private Dictionary<GameObject, PreloadGroup> preloadInstanceDictionary;

    // 动态分配组
    private Dictionary<int, DynamicGroup> dynamicGroupDictionary;
    /// <summary>
    /// A copy gains its entry when created and loses it only when destroyed, so handed-out and idle
    /// dynamic copies are both present.
    /// </summary>
    private Dictionary<GameObject, DynamicGroup> dynamicInstanceDictionary; 

    // 存储所有等待析构动态对象
    private List<DynamicItem> pendingList  = null;

    /// <summary>
    /// Must run after the Register calls; InitPreload reads preloadConfigList, so preload
    /// registrations made later are never instantiated.
    /// </summary>
    public void Init()
    {   
        // 初始化预分配
        InitPreload();
        // 初始化动态分配
        InitDynamic();
    }

    /// <summary>
    /// Destroys every copy in either reverse map, including copies currently handed out, then nulls
    /// the maps; GetObject and FreeObject dereference them, so Init has to run again before further
    /// use.
    /// </summary>
    public void CleanUp()
    {   
        // 清理预分配和动态分配
        if (preloadInstanceDictionary != null)
        {
            foreach (var item in preloadInstanceDictionary)
                Destroy(item.Key);
            preloadInstanceDictionary = null;
        }
        if (dynamicInstanceDictionary != null)
        {
            foreach (var item in dynamicInstanceDictionary)
                Destroy(item.Key);
            dynamicInstanceDictionary = null;
        }
        preloadGroupDictionary = null;
        dynamicGroupDictionary = null;

        // Configs are emptied, so the same prefabs must be registered again before the next Init.
        preloadConfigList = new List<PreloadConfig>();
        dynamicConfigList = new List<DynamicConfig>();
    }

    void Update()
    {   
        // 更新动态
        UpdateDynamicObjects();
    }

    // 动态分配管理
    void InitDynamic()
    {   
        // The Register methods merge configs by prefab, so Add below does not meet the same key
        // twice.
        dynamicGroupDictionary = new Dictionary<int, DynamicGroup>();
        foreach (DynamicConfig config in dynamicConfigList)
        {   
            // 生成配置实例
            int prefabID = config.prefab.GetInstanceID();
            DynamicGroup group = new DynamicGroup();
            group.config = config;
            dynamicGroupDictionary.Add(prefabID, group);
        }
        dynamicInstanceDictionary = new Dictionary<GameObject, DynamicGroup>();
        // Scratch list reused by UpdateDynamicObjects to gather expired items.
        pendingList = new List<DynamicItem>();

    }

    // 预先分配管理
    void InitPreload()
    {   
        // Preload configs
        preloadGroupDictionary = new Dictionary<int, PreloadGroup>();
        
        // 基于配置预先实例化对象组
        foreach (PreloadConfig config in preloadConfigList)
        {
            int prefabID = config.prefab.GetInstanceID(); 
            
            PreloadGroup preloadGroup = new PreloadGroup();
            preloadGroup.config = config;
            preloadGroupDictionary.Add(prefabID, preloadGroup);

            // 生成instance gameobject 
            for (int i = 0; i < config.count; ++i)
            {
                // Copies start inactive and parented under preloadNode until handed out.
                GameObject instance = Instantiate(config.prefab) as GameObject;
                instance.SetActive(false);
                instance.transform.parent = preloadNode;

                preloadGroup.instanceList.Add(instance);
            }
        }

        // 映射instance gameobject
        preloadInstanceDictionary = new Dictionary<GameObject, PreloadGroup>();
        foreach (KeyValuePair<int, PreloadGroup> pair in preloadGroupDictionary)
        {      
            PreloadGroup group = pair.Value;

            foreach (GameObject obj in group.instanceList)
            {
                // Each Instantiate call yields a new object, so Add never sees a duplicate key
                // here.
                preloadInstanceDictionary.Add(obj, group);
            }
        }
        
        foreach (KeyValuePair<int, PreloadGroup> pair in preloadGroupDictionary)
        {      
            // Every copy starts free; copying the list keeps instanceList intact as the full
            // membership.
            pair.Value.freeList = new List<GameObject>(pair.Value.instanceList);
        }


        if (enableDebug)
            GameDebug.Log("Preload prefabs, total instance number " + preloadInstanceDictionary.Count);


    }
    // 预分配的对象调用接口 计数加个
    GameObject GetPreloadedObject(GameObject prefab)
    {
        int prefabID = prefab.GetInstanceID();

        if (!preloadGroupDictionary.ContainsKey(prefabID))
        {   
            GameDebug.LogWarning("Unknown prefab " + prefab.name, gameObject);
            return null;
        }
        // 获取配置组
        PreloadGroup group = preloadGroupDictionary[prefabID];

        // The group never grows: once all copies are out, callers get null until one is freed.
        if (group.freeList.Count == 0)
        {   
            if (enableDebug)
                GameDebug.Log("No free game object for prefab " + prefab.name, gameObject);
            
            return null;
        }

        // Get free instance
        GameObject obj = group.freeList[0];
        // 从可用列表中移除
        group.freeList.Remove(obj);
        // Detaching from preloadNode leaves parenting and placement to the caller.
        obj.transform.parent = null;
        obj.SetActive(true);

        if (enableDebug)
            GameDebug.Log("Get object " + obj);
                
        return obj;
    }

    // 释放预分配的对象 计数减一
    void FreePreloadedObject(GameObject obj)
    {   
        // Objects not made by InitPreload are logged and left untouched.
        if (!preloadInstanceDictionary.ContainsKey(obj))
        {
            GameDebug.LogWarning("Unknown game object " + obj.name, gameObject);
            return;
        }
        // 获取instance组
        PreloadGroup group = preloadInstanceDictionary[obj];
        // 重新加入到自由列表中
        group.freeList.Add(obj);

        obj.SetActive(false);
        obj.transform.parent = preloadNode;
        // Resetting to the origin keeps the idle copy from holding its last world position.
        obj.transform.position = Vector3.zero;

        if (enableDebug)
            GameDebug.Log("Recycle object " + obj);
    }

    // 获得动态分配池中的对象 不够时创建
    GameObject GetDynamicObject(GameObject prefab)
    {
        // 获取group
        int prefabID = prefab.GetInstanceID();        
        // The indexer throws KeyNotFoundException for a prefab with no dynamic group; GetObject
        // checks membership before calling.
        DynamicGroup group = dynamicGroupDictionary[prefabID];

        // A new required object
        if (group.instanceList.Count == 0)
        {
            GameObject obj = Instantiate(prefab) as GameObject;
            if (enableDebug)
                GameDebug.Log("Create new dynamic object " + obj, gameObject);

            // A fresh copy goes only into the reverse map; it joins the group's idle list when
            // freed.
            dynamicInstanceDictionary.Add(obj, group);
            return obj;
        }
        else
        {   
            // Takes the oldest idle copy, since FreeDynamicObject appends to the end; its map
            // entry has stayed in place since creation.
            DynamicItem item = group.instanceList[0];
            group.instanceList.Remove(item);

            // Reuse from instance list
            GameObject obj = item.instance;
            if (enableDebug)
                GameDebug.Log("Get free dynamic object " + obj, gameObject);
            
            obj.transform.parent = null;
            obj.SetActive(true);

            return obj;
        }
        
    }

    // 释放动态分配池中的对象 当播放组出现大于最大播放数或则 销毁
    void FreeDynamicObject(GameObject obj)
    {   
        // 检查加入释放列表
        if (!dynamicInstanceDictionary.ContainsKey(obj))
        {
            GameDebug.LogWarning("Unknown dynamic game object " + obj.name, gameObject);
            return;
        }

        // 获取组
        DynamicGroup group = dynamicInstanceDictionary[obj];

        // Reach maximum instance count
        if (group.instanceList.Count >= group.config.maxFreeNumber)
        {
            if (enableDebug)
                GameDebug.Log("Dynamic object reached max count. Destroy " + obj, gameObject);

            // Destroying and removing the map entry together stop FreeObject from recognising the
            // object again.
            Destroy(obj);
            dynamicInstanceDictionary.Remove(obj);
            
            return;
        }

        // Recyle, can be reused directly
        obj.SetActive(false);
        obj.transform.parent = dynamicNode;
        obj.transform.position = Vector3.zero;

        // 重新加入到生存列表中
        DynamicItem item = new DynamicItem();
        item.instance = obj;
        // Each free restarts the lifetime, so lifeTime 10 gives a fresh 10-second countdown; -1
        // leaves the timer off.
        item.updateTimer = group.config.lifeTime >= 0;
        item.timer = group.config.lifeTime;

        group.instanceList.Add(item);

        if (enableDebug)
            GameDebug.Log("Free dynamic object " + obj);


    }

    void UpdateDynamicObjects()
    {
        if (dynamicGroupDictionary == null)
            return;

        foreach (KeyValuePair<int, DynamicGroup> pair in dynamicGroupDictionary)
        {
            DynamicGroup group = pair.Value;


            // 计时 超时后加入等待析构列表
            foreach (DynamicItem item in group.instanceList)
            {   
                if (!item.updateTimer)
                    continue;

                // Counts down with scaled time; with lifeTime 2 at 0.5 s per frame the timer reads
                // 1.5, 1, 0.5, 0, then -0.5, so the item expires on the fifth frame.
                item.timer -= Time.deltaTime;
                if (item.timer < 0.0f)
                {
                    // Expired items are gathered rather than removed here, because changing
                    // instanceList inside its own foreach would throw InvalidOperationException.
                    pendingList.Add(item);
                }
            }
            
            // 析构所有等待
            foreach (DynamicItem item in pendingList)
            {
                group.instanceList.Remove(item);
                dynamicInstanceDictionary.Remove(item.instance);                
                Destroy(item.instance);

                if (enableDebug)
                    GameDebug.Log("Destroy dead object " + item.instance, gameObject);
            }

            // Cleared per group so the next group starts with an empty list.
            pendingList.Clear();
        }
    }




    // Public interface to get objects
    public GameObject GetObject(GameObject prefab)
    {
        int prefabID = prefab.GetInstanceID();

        // Preload is checked first, so a prefab registered both ways is served from its preloaded
        // copies; an unregistered prefab yields null.
        if (preloadGroupDictionary.ContainsKey(prefabID))
        {
            return GetPreloadedObject(prefab);

        }
        else if (dynamicGroupDictionary.ContainsKey(prefabID))
        {
            return GetDynamicObject(prefab);
        }
        
        return null;
    }

    // Public interface to free objects
    public void FreeObject(GameObject obj)
    {
        // The dynamic map is checked first; objects the pool does not track are destroyed
        // outright.
        if (dynamicInstanceDictionary.ContainsKey(obj))
        {
            FreeDynamicObject(obj);        
        }
        else if (preloadInstanceDictionary.ContainsKey(obj))
        {
            FreePreloadedObject(obj);
        }
        else
        {
            Destroy(obj);
        }
    }

    // Call it during the Init phase or preload objects
    public void RegisterPreloadPrefab(GameObject prefab, int count)
    {
        // Looks up an existing config for the same prefab so counts accumulate: registering 5 and
        // then 3 copies leaves one config of 8.
        PreloadConfig config = preloadConfigList.Find(
            delegate (PreloadConfig config_)
            {                
                return config_.prefab == prefab;
            }
        );

        if (config != null)
        {
            config.count += count;
        }
        else
        {
            config = new PreloadConfig();
            config.prefab = prefab;
            config.count = count;
            preloadConfigList.Add(config);
        }
        
        if (enableDebug)
            GameDebug.Log("RegisterPreloadPrefab " + prefab.name, prefab);
    }

    // Call it during the Init phase to configure dynamic prefabs
    public void RegisterDynamicPrefab(GameObject prefab, float lifeTime, int maxFreeNumber)
    {
        DynamicConfig config = dynamicConfigList.Find(
            delegate (DynamicConfig config_)
            {
                return config_.prefab == prefab;
            }
        );

        if (config != null)
        {
            // Merging keeps the longer lifetime and sums the caps: (2 s, 4) then (5 s, 1) gives 5
            // s and 5; an earlier -1 merged with 5 becomes 5, turning the timer on.
            config.lifeTime = Mathf.Max(lifeTime, config.lifeTime);              
            config.maxFreeNumber += maxFreeNumber;
        }
        else
        {
            config = new DynamicConfig();
            config.prefab = prefab;
            config.lifeTime = lifeTime;
            config.maxFreeNumber = maxFreeNumber;
            
            dynamicConfigList.Add(config);

            DynamicGroup group = new DynamicGroup();
            group.config = config;
            // Before Init the dictionary is null and InitDynamic builds the group from the config
            // list; after Init the group is added here, so later dynamic registrations take effect
            // at once.
            if (dynamicGroupDictionary != null)
                dynamicGroupDictionary.Add(prefab.GetInstanceID(), group);
        }
        
        if (enableDebug)
            GameDebug.Log("RegisterDynamicPrefab " + prefab.name, prefab);
    }


    /// <summary>
    /// Reports only whether a preload group exists for the prefab; the map is null before Init and
    /// after CleanUp, so a call then throws NullReferenceException.
    /// </summary>
    public bool IsPreloadedPrefab(GameObject prefab)
    {   
        int prefabID = prefab.GetInstanceID();

        if (!preloadGroupDictionary.ContainsKey(prefabID))
        {   
            return false;
        }

        return true;
    }

    public bool IsDynamicPrefab(GameObject prefab)
    {
        int prefabID = prefab.GetInstanceID();

        if (!dynamicGroupDictionary.ContainsKey(prefabID))
        {
            return false;
        }

        return true;
    }
}
