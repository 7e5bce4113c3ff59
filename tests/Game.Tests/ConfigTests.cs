using System.Reflection;
using gamedef;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ConfigTests
    {
        // Loads the tables the way the game's start does: ResourcesManager starts ConfigLoader, which raises ConfigLoadFinish.
        internal static void LoadConfig(bool reset = true)
        {
            if (reset) Loop.Reset();   // a level started from the menu keeps the logged-in DataManager
            // Clears what earlier tests saved, so each test starts from an empty store.
            PlayerPrefs.DeleteAll();
            var go = new GameObject("GameMain");
            go.AddComponent<SaveDataManager>();
            bool finished = false;
            System.Action onFinish = () => finished = true;
            // Subscribed before ResourcesManager is added, because loading may finish during its
            // start.
            ConfigLoader.ConfigLoadFinish += onFinish;
            go.AddComponent<ResourcesManager>();
            // At most three frames; the loop stops as soon as the event fires.
            for (int i = 0; i < 3 && !finished; i++)
                Loop.Frame(0.02f);
            // The event is static, so the handler is removed to keep it from outliving this test.
            ConfigLoader.ConfigLoadFinish -= onFinish;
            Assert.True(finished);
        }

        // The energy goods of the shop (as MainTownController buys them when energy runs short): the bag item they
        // link to is the player's energy, so saving it to the bag raises the energy that the info bar shows.
        [Fact]
        public void ShopEnergyGoodsRaiseTheEnergy()
        {
            LoadConfig();
            ShopDefine shop = ShopConfigHelper.Instance.Get(91010);
            // Energy starts at the configured value, so the expected sum below is known.
            SaveDataManager.Instance.Save(ConfigLoader.Config.GameConfig.Property[0].Energy, "Energy");

            SaveDataManager.Instance.SaveBagData(new SaveDataManager.BagData((int)shop.LinkID, shop.Count));

            Assert.Equal(ConfigLoader.Config.GameConfig.Property[0].Energy + shop.Count, SaveDataManager.Instance.Get<int>("Energy"));
            // The energy goods do not stay in the bag.
            Assert.Null(SaveDataManager.Instance.GetBagData((int)shop.LinkID));
            Assert.Equal(ConsumeType.Diamond, (ConsumeType)shop.ConsumeType);
        }

        // The player's progress is kept in the PlayerPrefs file: it is still there when the store is read again.
        [Fact]
        public void SavedProgressSurvivesAReloadOfTheStore()
        {
            LoadConfig();
            SaveDataManager.Instance.SaveTaskData(new SaveDataManager.TaskData(2001, SaveDataManager.TaskData.TaskState.Complete));
            SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(3001001, (int)EquipType.OnUse));
            SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(3001101, (int)EquipType.OnBag));

            // Setting the private s_Values to null drops the values held in memory, so the reads
            // below must come from the stored file.
            typeof(PlayerPrefs).GetField("s_Values", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            Assert.Equal(SaveDataManager.TaskData.TaskState.Complete, SaveDataManager.Instance.GetTaskData(2001).state);
            Assert.Null(SaveDataManager.Instance.GetTaskData(2002));
            Assert.Equal(3001001, SaveDataManager.Instance.GetUsedEquipData(1005).ID);
            Assert.Equal(3001101, SaveDataManager.Instance.GetEquipData("10055").ID);
        }
    }
}
