using OvRes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OvResTests
    {
        // The shipped item table, loaded by the container as the game loads it at start, gives its row to the bag's item view.
        [Fact]
        public void ItemTableRowReachesTheItemViewData()
        {
            Loop.Reset();
            var container = new OvResContainer();
            container.Load();

            IResDataGetter item = container.GetDataPointer(PKGMETA.ITEM_TYPE.ITEM_TYPE_PROPERTYITEM, 2);

            Assert.Equal("IconName2", item.GetIconName());
            Assert.Equal("ItemName2", item.GetName());
        }

        // A key the table does not hold gives no row.
        [Fact]
        public void MissingKeyGivesNoRow()
        {
            Loop.Reset();
            var container = new OvResContainer();
            container.Load();

            Assert.True(container.HasResItem(1));
            Assert.False(container.HasResItem(99));
            Assert.Null(container.GetResItem(99));
        }
    }
}
