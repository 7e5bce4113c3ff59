using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        // The game's start up to UIManager (GameMain with its audio prefab, SDKManager, the tables), with the wallet of a new save.
        static void StartGame()
        {
            Loop.Reset();
            // Prefs are cleared before the boot so every test starts from a new save.
            PlayerPrefs.DeleteAll();
            new GameObject("Canvas").AddComponent<Canvas>();
            GameStart.Boot();
            // These amounts are written after the boot, so the sums below start from them: 1000
            // gold, 50 diamonds, 30 energy.
            SaveDataManager.Instance.Save(1000, "Gold");
            SaveDataManager.Instance.Save(50, "Diamond");
            SaveDataManager.Instance.Save(30, "Energy");
        }

        static int Get(string key) { return SaveDataManager.Instance.Get<int>(key); }

        static void Tap(Transform view, string path)
        {
            EventSystem.Click(view.Find(path).gameObject);
            Loop.Frame(0.02f);
        }

        // The town's Shop: one tab per TabIndex in the table's order; the packages tab lists its rows; a package bought with
        // gold and then, on the gold tab, gold bought with diamonds take their prices and hand over their goods.
        [Fact]
        public void ShopTabsListTheirGoodsAndBuyingTakesThePriceAndGivesTheGoods()
        {
            StartGame();
            Transform shop = UIManager.Instance.OpenUI("Shop", null).transform;
            Loop.Frame(0.02f);
            Transform tabs = shop.Find("TabGrid"), grid = shop.Find("ShopGoodsGrid");
            // Tab children are named after TabIndex and stay in the table's order, 0 to 3.
            Assert.Equal(new[] { "0", "1", "2", "3" }, new[] { tabs.GetChild(0).name, tabs.GetChild(1).name, tabs.GetChild(2).name, tabs.GetChild(3).name });
            Assert.Equal("闯关礼包", grid.Find("10004/Name").GetComponent<Text>().text);
            Assert.Equal("500", grid.Find("10004/NormalPrice").GetComponent<Text>().text);

            Tap(grid, "10004/Buy");
            // Package 10004 costs 500 gold, so 1000 - 500 = 500. It gives 10 energy (30 to 40) and
            // two of item 201.
            Assert.Equal(500, Get("Gold"));
            Assert.Equal(40, Get("Energy"));
            Assert.Equal(2, SaveDataManager.Instance.GetBagData(201).Count);
            // Each purchase opens a Dialog, and it is closed before the next tap.
            Assert.Equal("Dialog", UIManager.Instance.CurrentUIName);
            UIManager.Instance.Close();

            Tap(tabs, "2");
            var shown = new System.Collections.Generic.List<string>();
            // Rows of other tabs are kept under the grid but hidden, so only active rows count as
            // shown.
            foreach (Transform row in grid) if (row.gameObject.activeSelf) shown.Add(row.name);
            Assert.Equal(new[] { "91010", "91011", "30007" }, shown);
            Tap(grid, "30007/Buy");
            // Row 30007 costs 40 diamonds (50 to 10) and adds 5000 gold (500 to 5500).
            Assert.Equal(10, Get("Diamond"));
            Assert.Equal(5500, Get("Gold"));
            UIManager.Instance.Close();

            Tap(shop, "Close");
            // Closing the shop returns to MainUI.
            Assert.Equal("MainUI", UIManager.Instance.CurrentUIName);
        }

        // A package view (the town's package buttons): it shows the row's name, price and rewards; Buy with gold takes the
        // price, hands over every reward of the package and closes the view.
        [Fact]
        public void PackageBoughtWithGoldGivesItsRewardsAndCloses()
        {
            StartGame();
            // The second argument of OpenUI is the shop row id the view shows.
            Transform view = UIManager.Instance.OpenUI("Package", 10004).transform;
            Loop.Frame(0.02f);
            Assert.Equal("闯关礼包", view.Find("Name").GetComponent<Text>().text);
            Assert.Equal("500", view.Find("Price/PriceValue").GetComponent<Text>().text);
            Assert.Equal("×10", view.Find("Grid/GridOne").GetChild(0).Find("Text").GetComponent<Text>().text);

            Tap(view, "Buy");

            Assert.Equal(500, Get("Gold"));
            Assert.Equal(40, Get("Energy"));
            Assert.Equal(2, SaveDataManager.Instance.GetBagData(201).Count);
            // Both rewards arrive as two each, items 201 and 204.
            Assert.Equal(2, SaveDataManager.Instance.GetBagData(204).Count);
            // Unity's == treats a destroyed object as null, which Assert.Null would not, so this
            // checks that the view was destroyed.
            Assert.True(view == null);
        }

        // Not enough gold: the game offers gold for diamonds instead, and the wallet and bag stay as they were.
        [Fact]
        public void BuyingWithoutEnoughGoldOffersGoldAndChangesNothing()
        {
            StartGame();
            // 100 gold is less than the package's price of 500.
            SaveDataManager.Instance.Save(100, "Gold");
            Transform shop = UIManager.Instance.OpenUI("Shop", null).transform;
            Loop.Frame(0.02f);

            Tap(shop, "ShopGoodsGrid/10004/Buy");

            Assert.Equal("Dialog", UIManager.Instance.CurrentUIName);
            Assert.StartsWith("金币不足", UIManager.Instance.canvas.transform.Find("Dialog/Text").GetComponent<Text>().text);
            Assert.Equal(100, Get("Gold"));
            Assert.Equal(50, Get("Diamond"));
            // An item the bag never held gives null, not an empty entry.
            Assert.Null(SaveDataManager.Instance.GetBagData(201));
        }

        // A package whose actor the player already owns shows as bought (no Buy) at the end of the packages tab; the
        // 武林至尊 box (80005) stays on sale even with its actor owned.
        [Fact]
        public void PackageOfAnOwnedActorShowsAsBoughtAtTheEnd()
        {
            StartGame();
            // Owning actors 1002 and 1005 makes package 80002 show as bought, while 80005 stays on
            // sale.
            SaveDataManager.Instance.SavePlayerActor(1002);
            SaveDataManager.Instance.SavePlayerActor(1005);
            Transform grid = UIManager.Instance.OpenUI("Shop", null).transform.Find("ShopGoodsGrid");
            Loop.Frame(0.02f);

            Transform owned = grid.Find("80002");
            Assert.True(owned.Find("HasBuy").gameObject.activeSelf);
            Assert.False(owned.Find("Buy").gameObject.activeSelf);
            // The bought package moves to the last place in the grid.
            Assert.Equal(grid.childCount - 1, owned.GetSiblingIndex());
            Assert.True(grid.Find("80005/Buy").gameObject.activeSelf);
            Assert.True(grid.Find("10004/Buy").gameObject.activeSelf);
        }
    }
}
