using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TownTests
    {
        // The first scene's GameMain (its audio prefab with one blank clip per SoundType, SDKManager beside it) loads the
        // tables; then the MainUI scene's canvas: the town with the children MainTownController and SwitchActor3D look up.
        internal static GameObject Town()
        {
            Loop.Reset();
            GameStart.Boot();

            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            GameObject town = Child(canvas, "MainTown");
            // The town stays inactive while its children are built. Components added to an
            // inactive object only wake when it is activated, so MainTownController starts with
            // every child in place.
            town.SetActive(false);
            GameObject bg = Child(town, "Background");
            Child(bg, "BgImage");
            Child(bg, "BgEffect");
            GameObject buttons = Child(town, "Buttons");
            foreach (string b in new[] { "Shop", "Package", "FirstRecharge", "Task", "Activity", "Actor", "Weapon", "Ranking", "Setting",
                                         "Endless", "LevelIn", "Register", "Package_HHTG", "Package_WLZZ", "ArrowLeft", "ArrowRight", "BuyRoleMax", "BuyWeaponMax" })
                Child(Child(buttons, b, typeof(Image)), "Icon", typeof(Image));
            Child(buttons.transform.Find("BuyRoleMax").gameObject, "Text", typeof(Text));
            Child(buttons.transform.Find("BuyWeaponMax").gameObject, "Text", typeof(Text));
            Child(Child(town, "LockGroup"), "Lock", typeof(Image));
            Child(town, "WaitingCircle").SetActive(false);
            GameObject actorRoot = Child(town, "ActorRoot");
            Child(actorRoot, "Name", typeof(Image));
            SwitchActor3D sw = Child(actorRoot, "Actor3D").AddComponent<SwitchActor3D>();
            sw.names = new Sprite[5];
            // Five sprites named name1 to name5.
            for (int i = 0; i < 5; i++) sw.names[i] = new Sprite { name = "name" + (i + 1) };
            town.AddComponent<MainTownController>();
            GameObject handle = Child(canvas, "NewGuideHandle");
            handle.SetActive(false);
            Child(handle, "Hand", typeof(Image));
            handle.AddComponent<NewGuideHandle>();
            // The guide handle is activated before the town, so it is already awake when the town
            // starts.
            handle.SetActive(true);
            town.SetActive(true);
            // Ten frames give the town's start-up time to finish before the test reads it.
            for (int i = 0; i < 10; i++) Loop.Frame(0.02f);
            return canvas;
        }

        // A second start of the game after a first one (the version check clears the save before that), with the guide's step
        // saved as the game saves it.
        internal static void Restart(int guideStep)
        {
            PlayerPrefs.DeleteAll();
            Town();
            // The step is written between the two starts, so only the second start reads it.
            PlayerPrefs.SetInt("NewGuide", guideStep);
            Town();
        }

        static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            // With worldPositionStays set to false, the child keeps its local position under the
            // parent.
            go.transform.SetParent(parent.transform, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        static void Tap(GameObject go)
        {
            EventSystem.Click(go);
            for (int i = 0; i < 3; i++) Loop.Frame(0.02f);
        }

        static GameObject Button(string name)
        {
            // FindObjectsOfType skips inactive objects, so a hidden button gives null. When names
            // repeat, the first match wins.
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) if (t.name == name) return t.gameObject;
            return null;
        }

        // A saved game: the town plays its music and shows the saved actor with its weapon; LevelIn opens LevelMode, whose
        // back closes it to the town; ArrowRight loads the next actor's model.
        [Fact]
        public void SavedGameTownShowsTheActorOpensAndClosesLevelModeAndSwitchesActors()
        {
            Restart(15);
            SwitchActor3D sw = MainTownController.Instance.switchActor;
            Assert.Equal("MainTown", AudioController.Instance.Music.clip.name);
            // The saved game shows actor 1005 with weapon 10051, and the next actor after it is
            // 1001.
            Assert.Equal(1005, sw.currentID);
            Assert.Equal("1005", sw.currentActor.name);
            Assert.NotNull(sw.currentActor.transform.Find("Weapon_R/10051"));
            Assert.True(Button("BuyWeaponMax").activeSelf);

            string top = UIManager.Instance.CurrentUIName;   // a saved game's start opens the day's Register
            Tap(Button("LevelIn"));
            Assert.Equal("LevelMode", UIManager.Instance.CurrentUIName);
            Tap(UIManager.Instance.canvas.transform.Find("LevelMode/Image_Back").gameObject);
            Assert.Equal(top, UIManager.Instance.CurrentUIName);

            Tap(Button("ArrowRight"));
            Assert.Equal(1001, sw.currentID);
            Assert.Equal("1001", sw.currentActor.name);
            Assert.NotNull(sw.currentActor.transform.Find("Weapon_R/10011"));
        }

        // A new save opens the guide on LevelIn: a tap beside it keeps the step, the tap on LevelIn opens LevelMode and
        // the guide's next step points at its Entrance. Nothing is saved yet, so a restart starts the guide over.
        [Fact]
        public void NewPlayersGuideLeadsFromLevelInToLevelMode()
        {
            PlayerPrefs.DeleteAll();
            Town();
            Transform guide = UIManager.Instance.canvas.transform.Find("NewGuide");
            Assert.Equal(1u, LocalMode.Instance.NewGuideID);
            Assert.Equal("LevelIn", guide.Find("LevelIn").name);
            Assert.Equal("点击闯关模式,开始冒险", guide.GetComponentInChildren<Text>().text);

            // A tap beside LevelIn leaves the guide at step 1.
            Tap(guide.Find("Bg").gameObject);
            Assert.Equal(1u, LocalMode.Instance.NewGuideID);

            Tap(guide.Find("LevelIn").gameObject);
            Assert.Equal(2u, LocalMode.Instance.NewGuideID);
            Assert.NotNull(UIManager.Instance.canvas.transform.Find("LevelMode/Entrance"));
            Assert.Equal("点击进入第一关", guide.GetComponentInChildren<Text>().text);
            // The town's own LevelIn is still under Buttons after the guide step.
            Assert.Equal("Buttons", Button("LevelIn").transform.parent.name);

            // No DeleteAll runs and step 2 was never saved, so this start goes back to step 1.
            Town();
            Assert.Equal(1u, LocalMode.Instance.NewGuideID);
        }

        // A save at step 11 (the first level done) resumes there: without the extra packages the town goes on to step 12
        // and saves it, with no guide view.
        [Fact]
        public void GuideSavedAtStepElevenGoesOnToTwelve()
        {
            Restart(11);
            Assert.Equal(12u, LocalMode.Instance.NewGuideID);
            // Step 12 is both reached and saved.
            Assert.Equal(12, PlayerPrefs.GetInt("NewGuide"));
            Assert.Null(UIManager.Instance.canvas.transform.Find("NewGuide"));
        }

        // The music switch saved off pauses the listener on the next start of the town.
        [Fact]
        public void MusicSavedOffPausesTheListener()
        {
            PlayerPrefs.DeleteAll();
            Town();
            PlayerPrefs.SetInt("NewGuide", 15);
            PlayerPrefs.SetInt("Music", 0);
            Town();
            Assert.True(AudioListener.pause);
            // AudioListener.pause is global, so it is reset here for later tests, which expect it
            // unpaused at start.
            AudioListener.pause = false;
        }
    }
}
