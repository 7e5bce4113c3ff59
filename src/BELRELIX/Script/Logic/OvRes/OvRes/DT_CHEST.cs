/*
 * A TdrStruct record of two uint fields, with no methods.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class DT_CHEST : TdrStruct
    {
        public uint dwChestID;
        public uint dwNeedStarNum;
    }
}
