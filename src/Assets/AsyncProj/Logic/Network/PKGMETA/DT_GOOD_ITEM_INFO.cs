/*
 * Holds a 20-slot DT_ITEM array and the ushort wItemGridNum.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_GOOD_ITEM_INFO : TdrStruct
    {
        public DT_ITEM[] astItems = new DT_ITEM[20];
        public ushort wItemGridNum;
    }
}
