/*
 * Runs the launch screen. The canvas group fades in over 1.5 s, holds for 1.5 s, then fades out,
 * after which the label's parent is shown, ResourcesManager is added to the GameMain object and
 * the spinner appears. When ConfigLoader raises ConfigLoadFinish, the screen subscribes to
 * NetworkWebTime's result and starts it half a second later. Success, or either button of the
 * failure dialog, leads to StartGame, which lets a tap load MainUI. OnDisable removes both
 * subscriptions.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class GameLauncherController : MonoBehaviour,IPointerClickHandler{

    public Text label;
    public CanvasGroup group;
    public GameObject waitingCircle;

    void Awake()
    {
        label.text = "初始化配置文件...";
    }
    void Start()
    {
        group.DOFade(1, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            StartCoroutine(GradientImage());
        });

        PlayerPrefs.SetInt("LoadAll", 1);
    }

    private IEnumerator GradientImage()
    {
        yield return new WaitForSeconds(1.5f);
        group.DOFade(0, 1.5f).SetEase(Ease.Linear).OnComplete(() => {
            label.transform.parent.gameObject.SetActive(true);
            // The component is added only once the fade-out completes, so whatever it starts
            // begins after the intro has played.
            GameMain.Instance.gameObject.AddComponent<ResourcesManager>();
            waitingCircle.SetActive(true);
        });
    }

    void OnEnable()
    {
        ConfigLoader.ConfigLoadFinish += ConfigLoadFinish;
    }

    void OnDisable()
    {
        ConfigLoader.ConfigLoadFinish -= ConfigLoadFinish;
        // The result handler is attached in ConfigLoadFinish, not OnEnable, so it is detached
        // here. Removing a handler that was never added is a no-op for C# events.
        NetworkWebTime.Instance.ResultCallback -= ResultCallback;
    }

    void ResultCallback(bool result)
    {
        if (result)
        {
            label.text = "网络连接成功...";
            // Invoke finds the method by its string name, so renaming StartGame silently breaks
            // this call.
            Invoke("StartGame", 1.5f);
        }
        else
        {
            label.text = "网络连接失败...";
            waitingCircle.SetActive(false);
            GameObject dialogGo = UIManager.Instance.OpenUI("Dialog");
            AllDialog prefab = dialogGo.GetComponent<AllDialog>();
            // Both dialog callbacks end in StartGame, so startup continues even without a network
            // connection.
            prefab.Show(string.Format("请检查Wifi/2G/3G/4G\n或关闭飞行模式"), AllDialog.DialogType.Normal, () =>
            {
                UIManager.Instance.Close();
                Invoke("StartGame", 1.5f);
            }, AllDialog.BtnType.Sure, "网络连接失败", () =>
            {
                Invoke("StartGame", 0.1f);
            }, false);
        }
    }

    private void ConfigLoadFinish()
    {
        label.text = "初始化网络环境...";
        NetworkWebTime.Instance.ResultCallback += ResultCallback;
        Invoke("StartNetwork", 0.5f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Loader.LoadScene("MainUI");
    }

    void StartNetwork()
    {
        NetworkWebTime.Instance.Start();
    }

    void StartGame()
    {
        // SetLoops(-1, Yoyo) repeats forever, fading the label to alpha 0 and back every 0.6 s.
        label.DOFade(0, 0.6f).SetLoops(-1, LoopType.Yoyo);
        label.text = "点击屏幕继续...";
        // Turns on raycast hits for the label's parent Image so that a tap can reach a pointer
        // handler.
        label.transform.parent.GetComponent<Image>().raycastTarget = true;
        waitingCircle.SetActive(false);
    }
}
