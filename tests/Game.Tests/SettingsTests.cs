using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        // The first scene as the boot makes it: GameMain (UIManager, its audio object with AudioController) and the
        // SDK bridge; then the town's Setting view opened through UIManager.
        static GameObject OpenSetting()
        {
            Loop.Reset();
            // Opened views are later searched for under UIManager.Instance.canvas, so a Canvas has
            // to exist before the boot.
            new GameObject("Canvas").AddComponent<Canvas>();
            GameStart.Boot();
            GameObject view = UIManager.Instance.OpenUI("Setting");
            Loop.Frame(0.02f);
            return view;
        }

        static void Tap(GameObject view, string path)
        {
            // One frame after the click lets the handlers' changes land before the asserts.
            EventSystem.Click(view.transform.Find(path).gameObject);
            Loop.Frame(0.02f);
        }

        // Music off pauses the listener and saves 0; on resumes it and saves 1; tapping "on" again keeps it on.
        [Fact]
        public void MusicSwitchPausesTheListenerAndSavesTheChoice()
        {
            // PlayerPrefs are shared across tests, so a Music value left by an earlier test would
            // change the start state.
            PlayerPrefs.DeleteAll();
            GameObject view = OpenSetting();
            Assert.False(AudioListener.pause);

            Tap(view, "Music/Off");
            Assert.True(AudioListener.pause);
            Assert.Equal(0, PlayerPrefs.GetInt("Music"));
            Assert.False(view.transform.Find("Music/On").GetComponent<Toggle>().isOn);

            Tap(view, "Music/On");
            // The second tap on "on" must leave the toggle on rather than flip it back.
            Tap(view, "Music/On");
            Assert.False(AudioListener.pause);
            Assert.Equal(1, PlayerPrefs.GetInt("Music"));
            Assert.False(view.transform.Find("Music/Off").GetComponent<Toggle>().isOn);
        }

        // The choice outlives a restart (the version check clears the prefs only on a new version): the view opened
        // again shows "off" and pauses the listener that the audio object's start had let go.
        [Fact]
        public void MusicOffIsKeptAcrossARestart()
        {
            PlayerPrefs.DeleteAll();
            // No DeleteAll runs between the two opens, so the second boot reads the Music value
            // saved by the first.
            Tap(OpenSetting(), "Music/Off");
            GameObject view = OpenSetting();
            Assert.True(view.transform.Find("Music/Off").GetComponent<Toggle>().isOn);
            Assert.False(view.transform.Find("Music/On").GetComponent<Toggle>().isOn);
            Assert.True(AudioListener.pause);
        }

        // Quit (the plain package type) opens QuitGame, which stops time; its cancel closes it and lets time run again.
        [Fact]
        public void QuitOpensQuitGameWhoseCancelClosesItAndResumesTime()
        {
            PlayerPrefs.DeleteAll();
            GameObject view = OpenSetting();
            Tap(view, "Quit");
            Assert.Equal("QuitGame", UIManager.Instance.CurrentUIName);
            // Quit stops time completely, so timeScale is exactly 0.
            Assert.Equal(0f, Time.timeScale);

            GameObject quit = UIManager.Instance.canvas.transform.Find("QuitGame").gameObject;
            Tap(quit, "Image_Cancel");
            // Cancel returns to Setting, which shows QuitGame was opened on top of it.
            Assert.Equal("Setting", UIManager.Instance.CurrentUIName);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
