/*
 * Holds bBuyCnt, a single byte, so it fits 0 to 255.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_CNT_SHOP_INFO : TdrStruct
    {
        public byte bBuyCnt;
    }
}
