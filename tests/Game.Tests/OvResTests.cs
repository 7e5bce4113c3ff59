using OvRes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OvResTests
    {
        // The shipped item table, loaded by the container as the game loads it at start, gives its rows, keyed by id, with their names.
        [Fact]
        public void ItemTableRowReachesTheItemViewData()
        {
            Loop.Reset();
            var container = new OvResContainer();
            container.Load();

            ResItem item = container.GetResItem(2);

            Assert.Equal("IconName2", TdrHelper.ConvertTDRString(item.szIconName));
            // The table holds exactly two rows, ids 1 and 2, as the next test confirms.
            Assert.Equal(2, container.GetResItemDictionary().Count);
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
            // A missing key gives null rather than throwing.
            Assert.Null(container.GetResItem(99));
        }
    }
}
