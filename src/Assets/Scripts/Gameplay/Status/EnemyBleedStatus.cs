/*
 * Deals bleedValue damage to enemyOwner every bleedIntervalTime seconds while it lasts. Damage is
 * sent through the Damage message with no hit animation.
 */
using UnityEngine;

/// <summary>
/// 敌人流血状态: 每隔一段时间对敌人造成流血伤害
/// </summary>
public class EnemyBleedStatus : BaseStatusEffect
{
    internal BaseEnemy enemyOwner;
    internal float bleedIntervalTime = 1f;
    internal float bleedValue;

    private float bleedTimer;

    protected override void OnStatusUpdate()
    {
        bleedTimer += Time.deltaTime;
        if (bleedTimer < bleedIntervalTime)
            return;

        // Subtracting the interval keeps the leftover time. With an interval of 1 and 1.03 s
        // accrued, 0.03 s carries into the next tick.
        bleedTimer -= bleedIntervalTime;

        if (enemyOwner != null && !enemyOwner.IsDead)
        {
            DamageArgs args = new DamageArgs(DamageType.Bleed, bleedValue, DamageEffect.NoAnimation);
            enemyOwner.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
        }
    }
}
