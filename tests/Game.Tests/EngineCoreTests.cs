/*
 * Each test resets Loop and steps it by fixed frame times. One lets a particle effect run out; the
 * other activates a loader over a prefab and drives the copy it makes.
 */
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
            // Not looping, with duration 1 s plus lifetime 0.5 s, the last particles can live
            // until 1.5 s.
            particles.loop = false;
            particles.duration = 1f;
            particles.startLifetime = 0.5f;
            particles.Play();

            // Five 0.25 s steps reach 1.25 s, before those particles are gone.
            for (int i = 0; i < 5; i++)
                Loop.Frame(0.25f);
            Assert.True(go != null);

            // Three more steps reach 2.0 s, past 1.5 s and past a half-second check.
            for (int i = 0; i < 3; i++)
                Loop.Frame(0.25f);
            Assert.True(go == null);
        }

        // UILoader instantiates its UI prefabs on Awake; a copied NodeSwitcher must move the copy's own nodes, not the prefab's.
        [Fact]
        public void LoadedCopyOfANodeSwitcherMovesItsOwnNodes()
        {
            Loop.Reset();
            var prefab = new GameObject("Switcher");
            var switcher = prefab.AddComponent<NodeSwitcher>();
            var item = new NodeSwitcher.NodeItem();
            foreach (string name in new[] { "Target", "A", "B" })
                new GameObject(name).transform.SetParent(prefab.transform);
            item.target = prefab.transform.Find("Target");
            item.positionA = prefab.transform.Find("A");
            item.positionB = prefab.transform.Find("B");
            // Only A leaves the origin, so reaching it shows as x = 5.
            item.positionA.localPosition = new Vector3(5f, 0f, 0f);
            switcher.nodes = new[] { item };
            switcher.smooth = 0f;

            var loaderObject = new GameObject("UI");
            // Kept inactive so uiPrefabs is set before Awake runs on activation.
            loaderObject.SetActive(false);
            loaderObject.AddComponent<UILoader>().uiPrefabs = new[] { prefab };
            loaderObject.SetActive(true);

            // The switcher that is not the prefab's is the copy.
            NodeSwitcher copy = System.Array.Find(Object.FindObjectsOfType<NodeSwitcher>(), s => s != switcher);
            Assert.Equal("Switcher", copy.name);
            copy.smooth = 100f;
            copy.SwitchToA();
            Loop.Frame(0.1f);

            Assert.Equal(new Vector3(5f, 0f, 0f), copy.transform.Find("Target").localPosition);
            Assert.Equal(Vector3.zero, item.target.localPosition);
        }
    }
}
