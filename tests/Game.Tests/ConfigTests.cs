using System.Reflection;
using gamedef;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ConfigTests
    {
        // Loads the tables the way the game's start does: ResourcesManager starts ConfigLoader, which raises ConfigLoadFinish.
        static void LoadConfig()
        {
            Loop.Reset();
            PlayerPrefs.DeleteAll();
            var go = new GameObject("GameMain");
            go.AddComponent<SaveDataManager>();
            bool finished = false;
            System.Action onFinish = () => finished = true;
            ConfigLoader.ConfigLoadFinish += onFinish;
            go.AddComponent<ResourcesManager>();
            for (int i = 0; i < 3 && !finished; i++)
                Loop.Frame(0.02f);
            ConfigLoader.ConfigLoadFinish -= onFinish;
            Assert.True(finished);
        }

        // Buying shop goods 10001 hands out its package: gold and diamonds to the purse, the item to the bag.
        [Fact]
        public void ShopPackageGivesItsRewards()
        {
            LoadConfig();
            ShopDefine shop = ShopConfigHelper.Instance.Get(10001);

            GoodsItem.SavePackage(shop);

            PackageDefine package = PackageConfigHelper.Instance.Get(shop.LinkID);
            Assert.Equal("102/103/201", package.RewardID);
            Assert.Equal(1000, SaveDataManager.Instance.Get<int>("Gold"));
            Assert.Equal(20, SaveDataManager.Instance.Get<int>("Diamond"));
            Assert.Equal(2, SaveDataManager.Instance.GetBagData(201).Count);
            Assert.Null(SaveDataManager.Instance.GetBagData(209));
        }

        // The player's progress is kept in the PlayerPrefs file: it is still there when the store is read again.
        [Fact]
        public void SavedProgressSurvivesAReloadOfTheStore()
        {
            LoadConfig();
            SaveDataManager.Instance.SaveTaskData(new SaveDataManager.TaskData(2001, SaveDataManager.TaskData.TaskState.Complete));
            SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(1005101, (int)EquipType.OnUse));
            SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(1005501, (int)EquipType.OnBag));

            typeof(PlayerPrefs).GetField("s_Values", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            Assert.Equal(SaveDataManager.TaskData.TaskState.Complete, SaveDataManager.Instance.GetTaskData(2001).state);
            Assert.Null(SaveDataManager.Instance.GetTaskData(2002));
            Assert.Equal(1005101, SaveDataManager.Instance.GetUsedEquipData(1005).ID);
            Assert.Equal(1005501, SaveDataManager.Instance.GetEquipData("10055").ID);
        }
    }
}
