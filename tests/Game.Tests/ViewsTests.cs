/*
 * Boots the game with a fresh canvas, opens the "Dialog" UI through UIManager, fills it through
 * AllDialog.Show, then clicks its Sure button and checks that only the OK action ran and that the
 * dialog closed, raising CloseUI.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ViewsTests
    {
        // GameMain's start adds UIManager once the tables are loaded; the launcher's "network failed" dialog opens through it,
        // shows its text, and a click on its OK runs the caller's action, which closes the dialog.
        [Fact]
        public void DialogOpenedThroughUIManagerRunsTheCallersActionOnOkAndCloses()
        {
            Loop.Reset();
            PlayerPrefs.DeleteAll();
            new GameObject("Canvas").AddComponent<Canvas>();
            GameStart.Boot();
            string closed = null;
            Action<string> onClose = name => closed = name;
            // GlobalEvent.CloseUI is static, so the handler is removed in the finally block to
            // keep it from leaking into later tests.
            GlobalEvent.CloseUI += onClose;
            try
            {
                GameObject dialog = UIManager.Instance.OpenUI("Dialog");
                Loop.Frame(0.02f);
                Assert.Same(UIManager.Instance.canvas.transform, dialog.transform.parent);
                bool ok = false, cancelled = false;
                // The OK action itself calls UIManager.Instance.Close, so the closing checks below
                // pass only if that action runs.
                dialog.GetComponent<AllDialog>().Show("请检查Wifi", AllDialog.DialogType.Normal, () =>
                {
                    ok = true;
                    UIManager.Instance.Close();
                }, AllDialog.BtnType.Sure, "网络连接失败", () => cancelled = true, false);
                Assert.Equal("请检查Wifi", dialog.transform.Find("Text").GetComponent<Text>().text);
                Assert.Equal("网络连接失败", dialog.transform.Find("Title").GetComponent<Text>().text);
                Assert.Equal("Dialog", UIManager.Instance.CurrentUIName);

                EventSystem.Click(dialog.transform.Find("OK/Sure").gameObject);
                Loop.Frame(0.02f);

                Assert.True(ok);
                Assert.False(cancelled);
                Assert.Equal("Dialog", closed);
                // Unity's overloaded == treats a destroyed object as null, so this passes once the
                // dialog's GameObject is destroyed.
                Assert.True(dialog == null);
                Assert.Equal("MainUI", UIManager.Instance.CurrentUIName);
            }
            finally
            {
                GlobalEvent.CloseUI -= onClose;
            }
        }
    }
}
