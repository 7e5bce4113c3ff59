/*
 * Holds three unsigned fields: dwItemType, dwItemId and dwItemNum.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_ITEM_COMMON : TdrStruct
    {
        public uint dwItemType;
        public uint dwItemId;
        public uint dwItemNum;
    }
}
