// The host's part of the game's start, as Unity does it: it creates the first scene's objects with the values
// their inspectors hold, runs frames, and prints what the game shows, until the launcher has been clicked
// and the next scene is loaded. Everything else on that path is the game's own code.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("scene loaded: " + scene.name);
            if (scene.name != "LoaderScene") return;
            // The loading scene's object: SceneLoader with its progress group.
            GameObject loader = new GameObject("SceneLoader");
            loader.SetActive(false);
            GameObject progressGroup = new GameObject("ProgressGroup");
            progressGroup.transform.SetParent(loader.transform);
            loader.AddComponent<SceneLoader>().progressGroup = progressGroup;
            loader.SetActive(true);
        };

        // Prefab assets that the scene's inspectors point at: held under an inactive object, out of the scene's play.
        GameObject assets = new GameObject("Assets");
        assets.SetActive(false);
        GameObject audioObj = new GameObject("AudioObj");
        audioObj.transform.SetParent(assets.transform);
        // AudioController finds a clip by its SoundType's name: one blank placeholder clip per SoundType (no art here).
        var clips = new System.Collections.Generic.List<AudioClip>();
        foreach (string type in Enum.GetNames(typeof(AudioController.SoundType))) clips.Add(new AudioClip { name = type });
        audioObj.AddComponent<AudioController>().clips = clips.ToArray();

        // GameMain, kept across scenes, with the SDK bridge (SDKManager) on its object.
        GameObject main = new GameObject("GameMain");
        main.SetActive(false);
        main.AddComponent<GameMain>().audioObj = audioObj;
        main.AddComponent<SDKManager>();
        main.SetActive(true);

        // The launcher's canvas: the fading group, the label on its background (shown once the tables load), the waiting circle.
        GameObject canvas = new GameObject("GameLauncher");
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        GameObject logo = new GameObject("Logo");
        logo.transform.SetParent(canvas.transform);
        CanvasGroup group = logo.AddComponent<CanvasGroup>();
        group.alpha = 0f;
        GameObject labelBg = new GameObject("LabelBg");
        labelBg.transform.SetParent(canvas.transform);
        labelBg.AddComponent<Image>().raycastTarget = false;
        labelBg.SetActive(false);
        GameObject labelGo = new GameObject("Label");
        labelGo.transform.SetParent(labelBg.transform);
        Text label = labelGo.AddComponent<Text>();
        GameObject waitingCircle = new GameObject("WaitingCircle");
        waitingCircle.transform.SetParent(canvas.transform);
        new GameObject("Circle").transform.SetParent(waitingCircle.transform);
        waitingCircle.AddComponent<WaitingCircle>();
        waitingCircle.SetActive(false);
        GameLauncherController launcher = canvas.AddComponent<GameLauncherController>();
        launcher.label = label;
        launcher.group = group;
        launcher.waitingCircle = waitingCircle;
        canvas.SetActive(true);

        string shown = null, view = "MainUI";
        bool clicked = false;
        for (int frame = 0; frame < 3000; frame++)
        {
            Loop.Frame(1f / 30f);
            if (label && label.text != shown)
            {
                shown = label.text;
                Console.WriteLine("launcher: " + shown);
            }
            if (UIManager.Instance != null && UIManager.Instance.CurrentUIName != view)
            {
                view = UIManager.Instance.CurrentUIName;
                Console.WriteLine("view shown: " + view);
            }
            if (!clicked && shown == "点击屏幕继续..." && labelBg.GetComponent<Image>().raycastTarget)
            {
                Console.WriteLine("click on the launcher");
                EventSystem.Click(labelBg);
                clicked = true;
            }
            if (clicked && SceneManager.GetActiveScene().name == BaseSingletonClass<LoadingController>.Instance.sceneName)
            {
                Console.WriteLine("active scene: " + SceneManager.GetActiveScene().name);
                return;
            }
        }
        Console.WriteLine("the boot did not reach its end");
        Environment.Exit(1);
    }
}
