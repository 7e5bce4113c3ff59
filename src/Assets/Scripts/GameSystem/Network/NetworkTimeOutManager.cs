/*
 * Scene component that shows and hides the waiting indicator NetworkManager.Update requests;
 * TimeoutMessage carries the awaited reply id, the two delays and the expiry callback of one
 * pending request.
 */
using UnityEngine;

public class NetworkTimeOutManager : MonoBehaviour
{
    // 等待回复的时间(秒/s)：ENABLE 后显示等待界面，WAIT 后超时
    public enum WAINTIME
    {
        ENABLE = 1,
        WAIT = 10,
    }

    [System.Serializable]
    public class TimeoutMessage
    {
        public ushort receiveMessageId;
        public float waitEnableTime = 0.5f;
        public System.Action receiveTimeOut;
        public float maxWaitTime;
        public float timer;
    }

    public GameObject waitPrefab;
    public GameObject rootNode;
    private static NetworkTimeOutManager instance;

    /// <summary>
    /// Found lazily in the scene; Unity's overloaded null test treats a destroyed instance as
    /// missing, and OnDisable clears the cache.
    /// </summary>
    public static NetworkTimeOutManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(NetworkTimeOutManager)) as NetworkTimeOutManager;
        }
        return instance;
    }
    void OnDisable()
    {
        instance = null;
    }

    GameObject newInstance;
    /// <summary>
    /// The indicator is created once under rootNode, or under the UIRoot found in the scene, and
    /// afterwards only reactivated.
    /// </summary>
    public void InstantiateWaitPrefab()
    {

        if (newInstance != null && newInstance.activeSelf == true)
        {
            return;
        }
        if (waitPrefab && (newInstance == null))
        {
            if (rootNode != null)
            {

            }
            else
            {
                UIRoot uiroot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
                rootNode = uiroot.gameObject;
            }

            newInstance = NGUITools.AddChild(rootNode, waitPrefab);
        }
        else
        {
            newInstance.SetActive(true);
        }

    }
    /// <summary>
    /// Only deactivates, so InstantiateWaitPrefab can reuse the object.
    /// </summary>
    public void DestroyPrefab()
    {
        if (newInstance)
        {
            newInstance.SetActive(false);
        }
    
    }
	/// <summary>
	/// A scene load destroys the indicator, so the next request creates it again.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if(newInstance)
		{
			Destroy(newInstance);
			newInstance = null;
		}
	}
}
