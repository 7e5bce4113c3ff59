/*
 * Names the value 1 as the done state of an unlock record.
 */
namespace PKGMETA
{
    public enum ENUM_UNLOCK_SYS_RECORD
    {
        UNLOCK_SYS_DONE = 1,   // 记录是全零的字节数组, 0 是未解锁
    }
}
