/*
 * Holds a 20-slot ushort item array with its ushort count, a refresh count and a 64-byte buy log
 * buffer.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_TIME_SHOP_INFO : TdrStruct
    {
        public ushort[] ItemList = new ushort[20];
        public uint dwFreshCnt;
        public byte[] szBuyLog = new byte[64];
        public ushort wItemCnt;
    }
}
