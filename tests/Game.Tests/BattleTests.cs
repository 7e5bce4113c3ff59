using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        // A status effect that the status manager puts on an enemy's status controller (as BaseEnemy does with
        // EnemyBleedStatus) runs over the frames for the duration its initializer sets, then is removed and destroyed.
        [Fact]
        public void StatusEffectOnAnEnemyRunsForItsDurationThenEnds()
        {
            Loop.Reset();

            var assets = new GameObject("Assets");
            assets.SetActive(false);
            var prefab = new GameObject("EnemyBleedStatus");
            prefab.transform.parent = assets.transform;
            prefab.AddComponent<BaseStatusEffect>().duration = 1f;

            var manager = new GameObject("StatusEffectManager").AddComponent<StatusEffectManager>();
            manager.statusEffectPrefabs = new[] { prefab };
            var enemy = new GameObject("Enemy");
            var controller = new GameObject("StatusEffects").AddComponent<StatusEffectController>();
            controller.transform.parent = enemy.transform;

            var effect = StatusEffectManager.GetInstance().AddStatusEffectToTarget("EnemyBleedStatus", controller,
                (BaseStatusEffect statusEffect) => { statusEffect.duration = 5f; });
            Assert.Same(effect, controller.FindStatusEffect("EnemyBleedStatus"));
            Assert.Null(manager.AddStatusEffectToTarget("NoSuchStatus", controller, null));

            for (int i = 0; i < 49; i++)
                Loop.Frame(0.1f);
            Assert.NotNull(controller.FindStatusEffect("EnemyBleedStatus"));

            Loop.Frame(0.1f);
            Loop.Frame(0.1f);
            Assert.Null(controller.FindStatusEffect("EnemyBleedStatus"));
            Assert.False(effect);
        }
    }
}
