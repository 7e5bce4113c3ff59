using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EngineCoreTests
    {
        // AutoDestructShuriken checks its particles every half second (a coroutine) and destroys its object once they are dead.
        [Fact]
        public void ShurikenEffectDestroysItselfOnceItsParticlesDie()
        {
            Loop.Reset();
            var go = new GameObject("Shuriken");
            go.AddComponent<AutoDestructShuriken>();
            var particles = go.GetComponent<ParticleSystem>();
            particles.loop = false;
            particles.duration = 1f;
            particles.startLifetime = 0.5f;
            particles.Play();

            for (int i = 0; i < 5; i++)
                Loop.Frame(0.25f);
            Assert.True(go != null);

            for (int i = 0; i < 3; i++)
                Loop.Frame(0.25f);
            Assert.True(go == null);
        }
    }
}
