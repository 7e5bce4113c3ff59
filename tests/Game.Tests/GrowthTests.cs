using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The town's Task, Weapon and Actor buttons open their views; rows, level-ups and rewards go through the game's own
    // views, tables and save.
    public class GrowthTests
    {
        static GameObject Open(string button, string view)
        {
            // Each view starts from an empty save.
            PlayerPrefs.DeleteAll();
            TownTests.Town();
            // 1000 gold covers the 100-gold level-ups below.
            SaveDataManager.Instance.Save(1000, "Gold");
            Tap(GameObject.Find(button));
            return UIManager.Instance.canvas.transform.Find(view).gameObject;
        }

        static void Tap(GameObject go)
        {
            EventSystem.Click(go);
            // Three frames let the click's handler run and the view it opens settle.
            for (int i = 0; i < 3; i++) Loop.Frame(0.02f);
        }

        static string Text(GameObject view, string path) { return view.transform.Find(path).GetComponent<Text>().text; }
        static int Saved(string key) { return SaveDataManager.Instance.Get<int>(key); }

        // A daily task already complete in the save shows its Get button; the tap grants its package (1000 gold, 20 diamonds,
        // two magnets) and the row shows it claimed.
        [Fact]
        public void FinishedTaskGrantsItsRewardOnceAndShowsItClaimed()
        {
            PlayerPrefs.DeleteAll();
            TownTests.Town();
            // Task 2002 is saved Complete before the view opens, so its row shows Get.
            SaveDataManager.Instance.SaveTaskData(new SaveDataManager.TaskData(2002, SaveDataManager.TaskData.TaskState.Complete));
            // Read before the tap, so the checks compare differences, not totals.
            int gold = Saved("Gold"), diamond = Saved("Diamond");
            Tap(GameObject.Find("Task"));
            Transform row = UIManager.Instance.canvas.transform.Find("Task/OptionContent/ScrollView/Content").GetChild(0);
            Assert.Equal("每日任务2", row.Find("Text_TaskName").GetComponent<Text>().text);
            Assert.Equal("item_201", row.Find("Reward/Reward2/Image_Icon").GetComponent<Image>().sprite.name);

            Tap(row.Find("Image_Get").gameObject);

            Assert.Equal(gold + 1000, Saved("Gold"));
            Assert.Equal(diamond + 20, Saved("Diamond"));
            // The package's two magnets land in the bag as item 201.
            Assert.Equal(2, SaveDataManager.Instance.GetBagData(201).Count);
            Assert.Equal(SaveDataManager.TaskData.TaskState.Received, SaveDataManager.Instance.GetTaskData(2002).state);
            Assert.False(row.Find("Image_Get").gameObject.activeSelf);
            Assert.True(row.Find("Image_Received").gameObject.activeSelf);
        }

        // Up one level takes the level's gold cost and saves the weapon's next level row, which the view shows.
        [Fact]
        public void WeaponUpOneLevelTakesItsGoldAndRaisesTheWeapon()
        {
            GameObject list = Open("Weapon", "WeaponList");
            int gold = Saved("Gold");
            Assert.Equal("1", Text(list, "Text_Level"));

            Tap(list.transform.Find("Panel/LevelUp/UpButtons/Image_UpOneLvl").gameObject);

            Assert.Equal(gold - 100, Saved("Gold"));
            // 3001001 is the weapon's level 1 row; the level-up saves the next row, 3001002, under
            // key 10051.
            Assert.Equal(3001002, SaveDataManager.Instance.GetEquipData("10051").ID);
            Assert.Equal("2", Text(list, "Text_Level"));
            Assert.Equal("20", Text(list, "Text_AttackForce"));
        }

        // Up to max costs diamonds: without enough the "not enough" dialog opens and the weapon keeps its level.
        [Fact]
        public void WeaponUpToMaxWithoutEnoughDiamondsShowsTheDialogAndChangesNothing()
        {
            GameObject list = Open("Weapon", "WeaponList");
            // 10 diamonds are too few for Up Max; the count must still be 10 afterwards.
            SaveDataManager.Instance.Save(10, "Diamond");

            Tap(list.transform.Find("Panel/LevelUp/UpButtons/Image_UpMax").gameObject);

            Assert.Equal("Dialog", UIManager.Instance.CurrentUIName);
            Assert.Equal(10, Saved("Diamond"));
            // Still 3001001: the failed tap saved nothing.
            Assert.Equal(3001001, SaveDataManager.Instance.GetEquipData("10051").ID);
        }

        // A weapon the player does not own shows without its level-up and equip buttons; once owned, Equip makes it the
        // used one and the first one unused.
        [Fact]
        public void EquipMakesAnOwnedWeaponTheUsedOne()
        {
            GameObject list = Open("Weapon", "WeaponList");
            GameObject levelUp = list.transform.Find("Panel/LevelUp").gameObject;
            // Weapon1 is not owned yet, so its level-up panel is hidden.
            Tap(list.transform.Find("Grid_Weapon/Weapon1").gameObject);
            Assert.Equal("1", Text(list, "Text_Level"));
            Assert.False(levelUp.activeSelf);

            // Saved unused (isUsed 0); the second tap rereads the save and shows the owned
            // weapon's buttons.
            SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(3001011, 0));
            Tap(list.transform.Find("Grid_Weapon/Weapon1").gameObject);
            Tap(levelUp.transform.Find("Image_Equip").gameObject);

            Assert.Equal(3001011, SaveDataManager.Instance.GetUsedEquipData(1005).ID);
            // The weapon used before, saved under 10051, is released.
            Assert.Equal(0, SaveDataManager.Instance.GetEquipData("10051").isUsed);
        }

        // Level up one takes the level's gold, saves the next RoleLevel row and shows its level and properties.
        [Fact]
        public void RoleLevelUpTakesItsGoldAndRaisesTheLevelShown()
        {
            GameObject role = Open("Actor", "Role");
            int gold = Saved("Gold");

            Tap(role.transform.Find("LevelUp/Button_LevelUp").gameObject);

            Assert.Equal(gold - 100, Saved("Gold"));
            // Same rule as the weapon: 1001001 goes to 1001002 for actor 1005.
            Assert.Equal(1001002, SaveDataManager.Instance.GetActorData("1005").roleLvlID);
            Assert.Equal("2", Text(role, "Property/Text_Level"));
            Assert.Equal("120", Text(role, "Property/Text_CurrentHP"));
        }

        // Level up to max costs diamonds: without enough the dialog opens and nothing changes; with enough the actor reaches
        // its MaxLevel and the level-up buttons hide.
        [Fact]
        public void RoleLevelUpToMaxNeedsItsDiamondsThenHidesTheButtons()
        {
            GameObject role = Open("Actor", "Role");
            GameObject upMax = role.transform.Find("LevelUp/Button_LevelUpMax").gameObject;

            // First tap with the fresh save's diamonds, too few, so the dialog opens.
            Tap(upMax);
            Assert.Equal("Dialog", UIManager.Instance.CurrentUIName);
            Assert.Equal(1001001, SaveDataManager.Instance.GetActorData("1005").roleLvlID);

            // The dialog is closed before the retry, so the tap reaches the view.
            UIManager.Instance.Close();
            // Exactly the cost: 100 diamonds spent leaves 0.
            SaveDataManager.Instance.Save(100, "Diamond");
            Tap(upMax);
            Assert.Equal(0, Saved("Diamond"));
            // 1001060, level 60, is MaxLevel; the up buttons hide and Image_Max shows.
            Assert.Equal(1001060, SaveDataManager.Instance.GetActorData("1005").roleLvlID);
            Assert.Equal("60", Text(role, "Property/Text_Level"));
            Assert.False(upMax.activeSelf);
            Assert.True(role.transform.Find("Image_Max").gameObject.activeSelf);
        }
    }
}
