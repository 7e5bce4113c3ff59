/// <summary>
/// 能量状态: 完美反击次数达到要求后获得, 持续期间不断恢复玩家能量
/// </summary>
public class EnergyStatus : MagicResumeStatus
{
}
