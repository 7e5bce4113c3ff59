namespace PKGMETA
{
    public enum ENUM_UNLOCK_SYS_RECORD
    {
        UNLOCK_SYS_DONE,
    }
}
