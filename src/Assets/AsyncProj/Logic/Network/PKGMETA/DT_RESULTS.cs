/*
 * Holds an int iIsOk flag with two ushort fields, a deleted count and an item id.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_RESULTS : TdrStruct
    {
        public int iIsOk;
        public ushort wDeledNum;
        public ushort wItemId;
    }
}
