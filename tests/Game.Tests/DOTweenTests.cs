using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DOTweenTests
    {
        // WaitingCircle spins its first child a full turn every 2 seconds while enabled and puts it back when disabled.
        [Fact]
        public void WaitingCircleSpinsWhileEnabledAndStopsWhenDisabled()
        {
            Loop.Reset();
            var go = new GameObject("WaitingCircle");
            var circle = new GameObject("Circle");
            circle.transform.SetParent(go.transform);
            go.AddComponent<WaitingCircle>();

            // Five 0.1 s frames are 0.5 s, a quarter of the 2 s turn, so about 90°; the range
            // leaves room for easing.
            for (int i = 0; i < 5; i++)
                Loop.Frame(0.1f);
            Assert.InRange(circle.transform.localEulerAngles.z, 60f, 100f);

            go.SetActive(false);
            Loop.Frame(0.1f);
            Assert.Equal(0f, circle.transform.localEulerAngles.z, 3);
        }
    }
}
