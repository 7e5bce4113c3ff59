/*
 * Pairs a signed 16-bit count, which can hold negative numbers, with an unsigned item id.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_SETTLE_ITEM : TdrStruct
    {
        public short nNum;
        public ushort wItemId;
    }
}
