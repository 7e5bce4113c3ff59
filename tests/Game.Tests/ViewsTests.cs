using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ViewsTests
    {
        [Fact]
        public void DialogOpenedThroughUIManagerShowsItsTextAndItsButtonRunsTheCallersAction()
        {
            Loop.Reset();
            new GameObject("Canvas").AddComponent<Canvas>();
            new GameObject("SDKManager").AddComponent<SDKManager>();
            UIManager manager = new GameObject("GameMain").AddComponent<UIManager>();
            string closed = null;
            Action<string> onClose = name => closed = name;
            GlobalEvent.CloseUI += onClose;
            try
            {
                GameObject dialog = manager.OpenUI("Dialog");
                Loop.Frame(0.02f);
                Assert.Equal("Dialog", manager.CurrentUIName);
                Assert.Same(manager.canvas.transform, dialog.transform.parent);

                bool confirmed = false;
                dialog.GetComponent<AllDialog>().Show("Sell this sword?", AllDialog.DialogType.Normal,
                    () => { confirmed = true; manager.Close(); }, AllDialog.BtnType.Sure, "Sell");
                Assert.Equal("Sell this sword?", dialog.transform.Find("Text").GetComponent<Text>().text);
                Assert.Equal("Sell", dialog.transform.Find("Title").GetComponent<Text>().text);

                EventSystem.Click(dialog.transform.Find("OK/Sure").gameObject);
                Loop.Frame(0.02f);

                Assert.True(confirmed);
                Assert.Equal("Dialog", closed);
                Assert.Equal("MainUI", manager.CurrentUIName);
                Assert.True(dialog == null);
            }
            finally
            {
                GlobalEvent.CloseUI -= onClose;
            }
        }
    }
}
