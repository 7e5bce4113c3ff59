namespace PKGMETA
{
    // 与 StoryModeManager 对同一回复 (1210) 的判断一致: 0 成功, -41 / -61 时刷新金币和钻石
    public enum MSG_RET_CODE
    {
        Return_GetRewardFail = -41,
        Return_InfoNotChange = -61,
        Return_Success = 0,
    }
}
