/// <summary>
/// 道具能力状态(攻击加成, 防御加成道具): 持续期间按attackScale提高攻击, 结束时通知道具系统道具效果结束
/// </summary>
public class PropAbilityStatusEffect : FuryStatus
{
    public override void OnStatusEnd()
    {
        base.OnStatusEnd();
        GlobalEvent.DispatchUsedPropOver(name.Replace("(Clone)", ""));
    }
}
