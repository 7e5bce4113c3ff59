/*
 * The test moves an Enemy-tagged box in and out of a trigger box and reads TargetTracker's list
 * after each frame.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EngineUiTests
    {
        // An attack's TargetTracker keeps the enemies inside its trigger volume: one walks in, is tracked, walks out, is dropped.
        [Fact]
        public void TargetTrackerTracksTheEnemyInsideItsTrigger()
        {
            Loop.Reset();
            var tracker = new GameObject("AttackBox");
            tracker.AddComponent<BoxCollider>().isTrigger = true;
            // Trigger events need a Rigidbody on one of the two colliders.
            tracker.AddComponent<Rigidbody>();
            var targets = tracker.AddComponent<TargetTracker>();
            var enemy = new GameObject("Soldier") { tag = "Enemy" };
            enemy.AddComponent<BoxCollider>();
            enemy.transform.position = new Vector3(5f, 0f, 0f);
            Loop.Frame(0.05f);
            Assert.Empty(targets.GetTargetList());

            // With default unit boxes, at x = 0.5 the enemy spans 0 to 1 and overlaps the
            // tracker's -0.5 to 0.5; at x = 5 it is clear.
            enemy.transform.position = new Vector3(0.5f, 0f, 0f);
            Loop.Frame(0.05f);
            Assert.Equal(new[] { enemy }, targets.GetTargetList());

            enemy.transform.position = new Vector3(5f, 0f, 0f);
            Loop.Frame(0.05f);
            Assert.Empty(targets.GetTargetList());
        }
    }
}
