/*
 * Activates obj when ConfigLoader raises ConfigLoadFinish; it subscribes in Start and unsubscribes
 * on disable.
 */
using UnityEngine;

/// <summary>
/// 配置加载完成后显示指定物体
/// </summary>
public class Test : MonoBehaviour
{

    public GameObject obj;

    void Start()
    {
        ConfigLoader.ConfigLoadFinish += ConfigLoadFinish;
    }

    void ConfigLoadFinish()
    {
        obj.SetActive(true);
    }

    void OnDisable()
    {
        ConfigLoader.ConfigLoadFinish -= ConfigLoadFinish;
    }
}
