/*
 * Loads assets for the scene from Resources and StreamingAssets. Awake compares the app version
 * with the saved one, wiping saved data on an upgrade, and then starts the config load; LoadPrefab
 * wraps synchronous and asynchronous Resources loading. LoadXML reads Map.xml into allMapPos and
 * Resourece.xml into resName, then starts LoadAllMap. LoadAllMap collects every GameObject in the
 * map.db asset bundle plus each prefab named in resName into allMapGameobject. LoadProgress turns
 * the www and bundle progress into GlobalEvent progress values.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using System.Xml;
using gamedef;
using SocialPlatform;

/// <summary>
/// 加载场景中所有的预制体资源
/// </summary>
public class ResourcesManager : BaseSingleton<ResourcesManager>
{
    public struct Data
    {
        public Dictionary<string, List<Vector3List>> dic;
    }
    public struct Vector3List
    {
        public string key;
        public Vector3 pos;
        public Vector3 rotation;
        public Vector3 scale;
        public int orderInLayer;
        public bool active;
    }
    List<GameObject> allMapGameobject = new List<GameObject>();
    /// <summary>
    /// Keyed by the first-level element under EndlessMAP. Each group element below it adds one
    /// Data, and repeated names append to the same list.
    /// </summary>
    public Dictionary<string, List<Data>> allMapPos = new Dictionary<string, List<Data>>();
    public List<string> resName = new List<string>();
    AssetBundleRequest bundle;

    /// <summary>
    /// Shared with LoadProgress, which nulls it once the download is done so that bundle progress
    /// is reported next.
    /// </summary>
    WWW www;

    //加载AB包
    AssetBundle bundleAsset;

    void Awake()
    {
        base.Awake();
        CheckVersion();
        
        StartCoroutine(ConfigLoader.LoadConfig("config.pbb"));
    }
	void Start () 
    {
        GlobalEvent.DispatchCallUIDebugInfomation("当前版本:" + GetCurrentVersion());
    }

    /// <summary>
    /// 异步加载资源，能加载原始默认数据和素材数据
    /// </summary>
    /// <param name="path">加载的地址</param>
    /// <param name="call">加载后回调方法</param>
    public void LoadPrefab(string path, System.Action<GameObject> call) {
        // The callback receives null when the path has no asset or the asset is not a GameObject.
        StartCoroutine(LoadPrefabAsync(path,call));
    }

    /// <summary>
    /// 同步加载资源 能加载原始默认数据和素材数据
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public GameObject LoadPrefab(string path) {
        return Resources.Load<GameObject>(path);
    }

    IEnumerator LoadPrefabAsync(string path,System.Action<GameObject> call)
    {
        ResourceRequest request = Resources.LoadAsync(path);
        yield return request;

        call((request.asset as GameObject));
    }

    public GameObject[] LoadAllPrefab(string path)
    {
        return Resources.LoadAll<GameObject>(path);
    }


    public IEnumerator LoadXML()
    {
        string final = Path.Combine(BaseSingleton<ResourcesManager>.Instance.GetAppDataPath(), "Map.xml");

        WWW w = new WWW(final);
        yield return w;

        // A failed Map.xml read stops here, so Resourece.xml and LoadAllMap are never loaded.
        if (w.error != null)
        {
            Debug.LogError(w.error);
            yield break;
        }

        XmlDocument xml = new XmlDocument();
        // A null XmlResolver keeps XmlDocument from fetching external DTDs or entities.
        xml.XmlResolver = null;
        XmlReaderSettings set = new XmlReaderSettings();
        set.IgnoreComments = true;

        xml.LoadXml(w.text);

        XmlNodeList allNodes = xml.SelectSingleNode("EndlessMAP").ChildNodes;

        foreach (XmlNode xn1 in allNodes)
        {
            foreach (XmlNode xn2 in xn1.ChildNodes)
            {
                Data d;
                d.dic = new Dictionary<string, List<Vector3List>>();
                // A group with no object children still yields a Data, with an empty dic.
                foreach (XmlNode xn3 in xn2.ChildNodes)
                {
                    if (!d.dic.ContainsKey(xn2.LocalName)) {
                        d.dic.Add(xn2.LocalName, new List<Vector3List>());
                    }

                    Vector3List v3;

                    v3.key = xn3.LocalName;
                    // Children are read by position: pos, rotation, scale, orderInLayer, active.
                    // bool.Parse accepts True/False in any case, and a bad value throws, which
                    // ends the coroutine.
                    v3.pos = Vector3Parse(xn3.ChildNodes[0].InnerText);
                    v3.rotation = Vector3Parse(xn3.ChildNodes[1].InnerText);
                    v3.scale = Vector3Parse(xn3.ChildNodes[2].InnerText);
                    v3.orderInLayer = int.Parse(xn3.ChildNodes[3].InnerText);
                    v3.active = bool.Parse(xn3.ChildNodes[4].InnerText);
                    d.dic[xn2.LocalName].Add(v3);
                }
                if (!allMapPos.ContainsKey(xn1.LocalName))
                {
                    allMapPos.Add(xn1.LocalName, new List<Data>());
                }
                allMapPos[xn1.LocalName].Add(d);
            }
        }


        final = Path.Combine(BaseSingleton<ResourcesManager>.Instance.GetAppDataPath(), "Resourece.xml");

        w = new WWW(final);
        yield return w;

        if (w.error != null)
        {
            Debug.LogError(w.error);
            yield break;
        }

        xml = new XmlDocument();
        xml.XmlResolver = null;
        set = new XmlReaderSettings();
        set.IgnoreComments = true;

        xml.LoadXml(w.text);

        allNodes = xml.SelectSingleNode("ResoureceName").ChildNodes;

        foreach (XmlNode xn1 in allNodes)
        {
            // Each child's inner text is one prefab name under Resources/Prefabs; the list is only
            // ever appended to.
            resName.Add(xn1.InnerText);
        }

        StartCoroutine(LoadAllMap());
    }

    /// <summary>
    /// Strips the parentheses and splits on commas, so "(1.5, 2, -3)" becomes (1.5, 2, -3). The
    /// text needs at least three parts.
    /// </summary>
    Vector3 Vector3Parse(string text)
    {
        string pos = text.Replace("(", string.Empty).Replace(")", string.Empty);
        string[] arr = pos.Split(',');
        return new Vector3(float.Parse(arr[0]), float.Parse(arr[1]), float.Parse(arr[2]));
    }



    public IEnumerator LoadAllMap() {
        string final = Path.Combine(BaseSingleton<ResourcesManager>.Instance.GetAppDataPath(), "map.db");
        www = new WWW(final);
        yield return www;
        if (www.error != null) {
            Logger.Error("加载失败" + www.url + "\n" + "错误信息:" + www.error);
            yield break;
        }
        // The bundle stays loaded in bundleAsset, and all GameObjects in it are loaded
        // asynchronously and appended first.
        bundleAsset = www.assetBundle;
        bundle = bundleAsset.LoadAllAssetsAsync<GameObject>();
        yield return bundle;
        for (int i = 0; i < bundle.allAssets.Length; i++)
        {
            allMapGameobject.Add(bundle.allAssets[i] as GameObject);
        }

        // Prefabs load one at a time. A missing name adds a null entry, which still counts in the
        // logged total.
        foreach (string levelName in resName)
        {
            ResourceRequest requset =  Resources.LoadAsync<GameObject>("Prefabs/" + levelName);
            yield return requset;
            allMapGameobject.Add(requset.asset as GameObject);
        }

        Logger.Log("Assets/Texture/Prefabs/" + "包括子物体【加载数量:" + allMapGameobject.Count + "】");
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Example: version "1.2.4" gives 124, and a saved 123 triggers DeleteAll before 124 is saved.
    /// An equal or higher saved value keeps the data, and the current value is saved either way.
    /// </summary>
    void CheckVersion()
    {
        int currentVersion = GetCurrentVersion();
        
        int saveVersion = BaseSingleton<SaveDataManager>.Instance.Get<int>("Version");

        if (currentVersion > saveVersion) //有新版本更新
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteAll();
        }
        BaseSingleton<SaveDataManager>.Instance.Save<int>(currentVersion, "Version");

        Logger.Log("当前版本:" + currentVersion);
    }

    int GetCurrentVersion()
    {
        // Concatenates the dot-separated parts, so "1.0.2" becomes "102" and then 102. A
        // non-numeric part makes TryParse fail, which logs an error and returns 0.
        string[] version = Application.version.Split('.');
        string r_version = string.Empty;
        for (int i = 0; i < version.Length; i++)
        {
            r_version += version[i];
        }
        int val = 0;
        if (!int.TryParse(r_version, out val))
        {
            Logger.Error("版本号解析错误!!!");
        }

        return val;
    }

    public string GetAppDataPath()
    {

        return Application.streamingAssetsPath;
    }

    void Update()
    {
    }

    void LoadProgress()
    {
        if (www != null && www.progress > 0)
        {
            if (!www.isDone)
            {
                try
                {
                    // Download progress is scaled to the range 0 to 0.2, so 0.5 reports 0.1;
                    // completion reports exactly 0.2.
                    GlobalEvent.DispatchResProgress("资源加载", www.progress / 5);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }
            else //%100表示下载完成了
            {
                //进度条数据更新--资源加载结束
                GlobalEvent.DispatchResProgress("资源加载", 0.2f);
                www = null;
            }
        }
        else if (www == null && bundle != null && bundle.progress > 0 && !bundle.isDone)
        {
            //加载中
            try
            {
                // Bundle progress p is reported as (p + 0.35) / 1.6, so p 0.1 gives 0.28125 and p
                // 0.9 gives 0.78125.
                GlobalEvent.DispatchResProgress("资源读取", (bundle.progress + 0.35f) / 1.6f);
            }
            catch (Exception e)
            {

                Debug.LogError(e.Message);
            }
        }
    }
}
