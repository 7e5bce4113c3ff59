/// <summary>
/// 攻击盒子(贯穿跳跃, 无敌状态): 与连续攻击相同, 持续伤害碰到的敌人
/// </summary>
public class AttackBox : ContinuousAttack
{
}
