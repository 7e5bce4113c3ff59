/// <summary>
/// 完美反击状态: 反击完美时获得, 与狂怒状态一样在持续期间提高攻击力
/// </summary>
public class QTEPerfectStatus : FuryStatus
{
}
