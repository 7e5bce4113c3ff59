/*
 * Builds a NumbericalToolbar with a content label and two NGUI buttons wired to its handlers by
 * method name, then drives it with simulated clicks and checks the "count/max" label, Add's
 * disabled state at the maximum and a step back down.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NguiTests
    {
        /// <summary>
        /// The handler is named as a string, so it must match a method on the toolbar for the click
        /// to reach it.
        /// </summary>
        static UIButton Button(NumbericalToolbar toolbar, string name, string handler)
        {
            var go = new GameObject(name);
            go.AddComponent<BoxCollider>();
            go.AddComponent<UISprite>();
            var button = go.AddComponent<UIButton>();
            EventDelegate.Add(button.onClick, new EventDelegate(toolbar, handler));
            return button;
        }

        [Fact]
        public void TappingTheToolbarButtonsCountsUpToTheMaximumAndStops()
        {
            Loop.Reset();
            var toolbar = new GameObject("NumberToolbar").AddComponent<NumbericalToolbar>();
            toolbar.ContentLabel = new GameObject("Content").AddComponent<UILabel>();
            toolbar.MinusBtn = Button(toolbar, "Minus", "OnClickMinuse");
            toolbar.AddBtn = Button(toolbar, "Add", "OnClickAdd");
            Loop.Frame(0.02f);
            toolbar.Inital(3);
            Assert.Equal("1/3", toolbar.ContentLabel.text);

            // Starting from 1 of 3, two taps give 2 then 3, the maximum, which disables Add.
            UICamera.Click(toolbar.AddBtn.gameObject);
            UICamera.Click(toolbar.AddBtn.gameObject);
            Assert.Equal("3/3", toolbar.ContentLabel.text);
            Assert.False(toolbar.AddBtn.isEnabled);
            // One tap back from 3 leaves 2, shown as 2/3.
            UICamera.Click(toolbar.MinusBtn.gameObject);
            Assert.Equal(2, toolbar.Number);
            Assert.Equal("2/3", toolbar.ContentLabel.text);
        }
    }
}
