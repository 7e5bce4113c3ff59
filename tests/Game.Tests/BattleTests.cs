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
            // Loop.Reset clears earlier tests' frames and singletons, so the frame counts below
            // start from zero.
            Loop.Reset();

            var assets = new GameObject("Assets");
            // The inactive parent keeps the prefab's own effect from running; only the effect the
            // manager adds below ticks.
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
            // An unknown status name gives null rather than throwing.
            Assert.Null(manager.AddStatusEffectToTarget("NoSuchStatus", controller, null));

            // 49 frames of 0.1s make 4.9s, still short of the 5s duration.
            for (int i = 0; i < 49; i++)
                Loop.Frame(0.1f);
            Assert.NotNull(controller.FindStatusEffect("EnemyBleedStatus"));

            // Two more frames reach 5.1s, past the duration.
            Loop.Frame(0.1f);
            Loop.Frame(0.1f);
            Assert.Null(controller.FindStatusEffect("EnemyBleedStatus"));
            // A destroyed Unity object compares as false, so this checks the effect was destroyed
            // as well as removed.
            Assert.False(effect);
        }

        // A defender of src/ takes the player's weapon hits over frames: each hit lowers its health by the role's attack, it dies
        // only when its health is gone (hits within its invincible time after a hit do nothing), the level's statistics count the kill and its score, and its drop
        // lands in the level's dynamic group.
        [Fact]
        public void DefenderTakesWeaponHitsUntilItDiesAndTheLevelCountsIt()
        {
            Loop.Reset();
            LocalMode.Instance.playerInfo = new LocalMode.PlayerInfo { ATK = 12, HP = 100 };   // the town's choice (SetData)

            var level = new GameObject("Level");
            // Awake waits until the level is active again, so every component sees the pool and
            // the other fields set above.
            level.SetActive(false);
            var pool = level.AddComponent<GenericObjectPool>();
            level.AddComponent<EnemyObjectPool>().pool = pool;
            var particles = level.AddComponent<ParticleManager>();
            particles.pool = pool;
            particles.profiles = new ParticleManager.Profile[0];
            level.AddComponent<GameConfig>();
            var gameData = level.AddComponent<GameData>();
            level.AddComponent<LevelManager>();
            var levelController = level.AddComponent<LevelController>();
            level.SetActive(true);

            var coin = new GameObject("Coin");
            coin.SetActive(false);

            var go = new GameObject("Defender");
            // Kept inactive until its fields are filled, so Awake and OnEnable see them set.
            go.SetActive(false);
            go.tag = "Enemy";
            go.AddComponent<Rigidbody>();
            var body = go.AddComponent<BoxCollider>();
            go.AddComponent<CharacterController>();
            var equipment = go.AddComponent<EnemyEquipment>();
            equipment.baseHp = 30f;
            equipment.baseScore = 20f;
            var defender = go.AddComponent<Defender>();
            defender.enemyID = BaseEnemy.EnemyID.Defender;
            defender.animator = go.AddComponent<Animator>();
            defender.animatorStateController = go.AddComponent<AnimatorStateController>();
            defender.closeCombatData = new Defender.CloseCombatData();
            defender.dummyCollider = new GameObject("Dummy").AddComponent<BoxCollider>();
            defender.sensor = new GameObject("Sensor");
            defender.deadDrop = go.AddComponent<DropController>();
            defender.deadDrop.items = new[] { new DropController.DropItem { prefab = coin, count = 2 } };
            go.SetActive(true);
            Loop.Frame(0.1f);

            var weapon = new GameObject("Weapon").AddComponent<KnightWeapon>();
            int hits = 0;
            float lastHp = defender.HP;
            // The cap makes a defender that never dies fail the test instead of hanging it.
            while (!defender.IsDead && hits < 100)
            {
                weapon.SendMessage("OnTriggerEnter", body);
                hits++;
                // With ATK 12 a hit takes 13 to 16. The last hit may take less: with 5 HP left it
                // takes 5.
                Assert.InRange(lastHp - defender.HP, System.Math.Min(lastHp, 13f), 16f);   // the role's attack and 1-4 more
                lastHp = defender.HP;
                Assert.Equal(lastHp <= 0, defender.IsDead);
                Loop.Frame(0.1f);
                if (defender.IsDead)
                    break;
                // a hit within the invincible time after the last one does no damage
                weapon.SendMessage("OnTriggerEnter", body);
                Assert.Equal(lastHp, defender.HP);
                for (int i = 0; i < 10; i++)
                    Loop.Frame(0.1f);
            }

            Assert.True(defender.IsDead);
            // At most 16 damage per hit, so 30 base HP needs at least two hits.
            Assert.True(hits > 1);
            Assert.Equal(1, gameData.EnemyKillStatistic[BaseEnemy.EnemyID.Defender].count);
            Assert.True(gameData.score >= 20);
            // The drop's count of 2 gives two coins.
            Assert.Equal(2, levelController.dynamicGroup.childCount);
            // The defender's GameObject is destroyed after death.
            Assert.False(go);
        }
    }
}
