namespace PKGMETA
{
    public enum MSG_RET_CODE
    {
        Return_GetRewardFail,
        Return_InfoNotChange,
        Return_Success,
    }
}
