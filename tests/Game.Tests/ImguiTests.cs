using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ImguiTests
    {
        // GameMain as the boot makes it, with a view open over the town.
        static void BootWithAView()
        {
            Loop.Reset();
            PlayerPrefs.DeleteAll();
            // The views' canvas must exist before Boot, which leaves it to the caller.
            new GameObject("Canvas").AddComponent<Canvas>();
            GameStart.Boot();
            // A view over the town, so closing the top view shows as the fall back to MainUI.
            UIManager.Instance.OpenUI("Dialog");
            Loop.Frame(0.02f);
        }

        // The S key shows GameMain's debug window; its "一键完成新手引导" marks the guide done and closes the top view.
        [Fact]
        public void GameMainDebugWindowFinishesTheGuide()
        {
            BootWithAView();
            // The key is held for one frame, then released; the window stays up for the click
            // below.
            Input.SetKey(KeyCode.S, true);
            Loop.Frame(0.02f);
            Input.SetKey(KeyCode.S, false);
            Assert.Contains("一键完成新手引导", GUI.Labels);

            GUI.Click("一键完成新手引导");
            Loop.Frame(0.02f);

            Assert.Equal(15, SaveDataManager.Instance.Get<int>("NewGuide"));
            Assert.Equal("MainUI", UIManager.Instance.CurrentUIName);
        }

        // Without the S key the window is not drawn, and a press on its button does nothing.
        [Fact]
        public void GameMainDebugWindowIsHiddenUntilAsked()
        {
            BootWithAView();
            // Clicked without the S key: the window is not drawn, so the press reaches nothing.
            GUI.Click("一键完成新手引导");
            Loop.Frame(0.02f);

            Assert.DoesNotContain("一键完成新手引导", GUI.Labels);
            // Still 0 because DeleteAll cleared the save.
            Assert.Equal(0, SaveDataManager.Instance.Get<int>("NewGuide"));
            Assert.Equal("Dialog", UIManager.Instance.CurrentUIName);
        }

        // OptionMenu entered through MenuController: its language toolbar switches the language, its back button goes
        // back to the menu before it.
        [Fact]
        public void OptionMenuSwitchesLanguageAndGoesBack()
        {
            Loop.Reset();
            // Starts from English so the switch to Chinese can be seen.
            Localization.language = "English";
            var root = new GameObject("MenuController");
            // Inactive while menus and root are set, so MenuController wakes with them.
            root.SetActive(false);
            var main = new GameObject("MainMenu");
            main.transform.SetParent(root.transform);
            var options = new GameObject("OptionMenu");
            options.transform.SetParent(root.transform);
            options.SetActive(false);
            options.AddComponent<OptionMenu>();
            MenuController controller = root.AddComponent<MenuController>();
            controller.menus = new[] { main, options };
            controller.rootMenu = main;
            controller.panels = new GameObject[0];
            root.SetActive(true);
            controller.EnterMenu("OptionMenu");
            Loop.Frame(0.02f);

            GUI.Click("Chinese");
            Loop.Frame(0.02f);
            Assert.Equal("Chinese", Localization.language);

            GUI.Click("Back");
            Loop.Frame(0.02f);
            Assert.Same(main, controller.GetCurrentMenu());
            // Back also deactivates OptionMenu as it returns to MainMenu.
            Assert.False(options.activeSelf);
        }
    }
}
