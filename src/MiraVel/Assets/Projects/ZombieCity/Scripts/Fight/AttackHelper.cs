/*
 * Two static methods adjust a DamageArgs in place, using values read from GameConfig.
 * CalculateCriticalAttack randomly marks a hit as critical and multiplies its damage.
 * CalculateDamage chains several multipliers onto args.damage: the sending enemy's grade, its
 * flying or ground kind, the current scene, and the trap type. It then converts the result by the
 * damage algorithm and passes it through the capacity control. Finally it subtracts armor, floors
 * the value at 1, adds random noise and a final discount, then writes the result back and returns
 * it.
 */
using UnityEngine;

public static class AttackHelper
{
  public static void CalculateCriticalAttack(DamageArgs args)
  {
    var config = GameConfig.GetInstance();
    if (config.TestProbability(GameSettingItem.CriticalAttackProbability))
    {
      args.SetDamageEffect(DamageEffect.Critical);
      // The multiplier stacks on any earlier scaling, so damage 10 with a scale of 2 becomes 20.
      args.damage *= config.GetFloatParameter(GameSettingItem.CriticalAttackScale);
    }
  }

  public static float CalculateDamage(DamageArgs args)
  {
    var config = GameConfig.GetInstance();

    // 直接攻击
    if (args.sender != null)
    {
      // Only senders that carry a BaseEnemy get enemy scaling; other senders skip straight to the
      // trap step.
      var baseEnemy = args.sender.GetComponent<BaseEnemy>();
      if (baseEnemy != null)
      {
        // 每种类型的敌方单位带来的伤害
        switch (baseEnemy.enemyGrade)
        {
          case BaseEnemy.EnemyGrade.Normal:
            args.damage *= config.GetFloatParameter(GameSettingItem.NormalEnemyDamageScale);
            break;
          case BaseEnemy.EnemyGrade.Elite:
            args.damage *= config.GetFloatParameter(GameSettingItem.EliteEnemyDamageScale);
            break;
          case BaseEnemy.EnemyGrade.Boss:
            args.damage *= config.GetFloatParameter(GameSettingItem.BossEnemyDamageScale);
            break;
          default:
            GameDebug.LogError("Invalid enemy grade " + baseEnemy.enemyGrade);
            break;
        }

        // 敌方种类不同
        if (baseEnemy.IsFlyingEnemy)
        {
          // Flying is tested first, so an enemy flagged both flying and ground gets only the
          // flying scale, and one flagged neither gets no kind scale.
          args.damage *= config.GetFloatParameter(GameSettingItem.FlyingEnemyDamageScale);
        }
        else if (baseEnemy.IsGroundEnemy)
        {
          args.damage *= config.GetFloatParameter(GameSettingItem.GroundEnemyDamageScale);
        }

        // 根据场景类型不同带来的不同伤害倍数
        var sceneType = LevelManager.GetInstance().currentLevel.sceneType;
        var sceneConfig = config.GetSceneSetting(sceneType);
        // The scene scale multiplies on top of the grade and kind scales.
        args.damage *= sceneConfig.enemyDamageScale;
      }
    }

    // 陷阱武器的伤害
    if (args.type == DamageType.GPE)
    {
      // For GPE damage, intValue holds the trap type; types not listed below leave the damage
      // unchanged.
      GpeType gpeType = (GpeType)(args.intValue);
      switch (gpeType)
      {
        case GpeType.DragonTurtle:
        case GpeType.Stab:
          {
            args.damage *= config.GetFloatParameter(GameSettingItem.StabDamageScale);
          }
          break;
        case GpeType.Lantern:
        case GpeType.Obstacle:
          {
            args.damage *= config.GetFloatParameter(GameSettingItem.ObstacleDamageScale);
          }
          break;
        case GpeType.Rocket:
          {
            args.damage *= config.GetFloatParameter(GameSettingItem.ProjectileDamageScale);
          }
          break;
      }
    }

    // For an unhandled algorithm this stays 0, and the armor floor below later raises it to 1.
    float damage = 0;
    if (args.algorithm == DamageAlgorithm.Percentage)
    {
      // Here args.damage is a fraction of config.HP, so HP 200 and 0.1 give 20.
      damage = config.HP * args.damage;
    }
    else if (args.algorithm == DamageAlgorithm.Subtraction)
    {
      damage = Mathf.Max(1, args.damage);
    }
    else
    {
      GameDebug.LogError("Unhandled algorithm " + args.algorithm);
    }

    // 根据当前玩家的状态再次修改伤害
    if (DataManager.GetInstance())
    {
      var capacityControl = DataManager.GetInstance().capacityControl;
      // Passed by ref so the capacity control can rewrite the value in place.
      capacityControl.RecalculateDamage(ref damage, FightCapacityControl.TargetType.Player);
    }

    damage -= config.Armor;
    // The floor after armor means damage 5 against armor 8 gives 1, not -3.
    damage = Mathf.Max(1, damage);

    // 随机伤害
    damage += Random.Range(1.0f, 4.0f);

    // 打折伤害
    damage *= (1.0f - config.GetFloatParameter(GameSettingItem.FinallyDamageScale));
    // With floor 1, a random roll of 2 and a discount of 0.2, the result is (1+2)*0.8 = 2.4; it is
    // stored back so callers reading args see it.
    args.damage = damage;
    return damage;
  }
}
