using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ViewsTests
    {
        [Fact]
        public void ViewsOpenOnTheCanvasWithTheirArgsAndCloseByNameOrFromTheTop()
        {
            Loop.Reset();
            Canvas canvas = new GameObject("Canvas").AddComponent<Canvas>();
            UIManager manager = new GameObject("GameMain").AddComponent<UIManager>();
            string opened = null, closed = null;
            Action<string> onOpen = name => opened = name;
            Action<string> onClose = name => closed = name;
            GlobalEvent.OpenUI += onOpen;
            GlobalEvent.CloseUI += onClose;
            try
            {
                GameObject register = manager.OpenUI("Register", 80005);
                GameObject setting = manager.OpenUI("Setting");
                Assert.Equal("Setting", opened);
                Assert.Same(canvas.transform, register.transform.parent);
                Assert.Equal(80005, register.GetComponent<UIContext>().Args[0]);
                Assert.Equal("Setting", manager.CurrentUIName);
                Assert.Null(manager.OpenUI(""));

                manager.Close("Register");
                Loop.Frame(0.02f);
                Assert.Equal("Register", closed);
                Assert.True(register == null);
                Assert.Equal("Setting", manager.CurrentUIName);

                manager.Close();
                Loop.Frame(0.02f);
                Assert.Equal("Setting", closed);
                Assert.True(setting == null);
                Assert.Equal("MainUI", manager.CurrentUIName);
            }
            finally
            {
                GlobalEvent.OpenUI -= onOpen;
                GlobalEvent.CloseUI -= onClose;
            }
        }
    }
}
