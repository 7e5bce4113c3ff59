/*
 * Carries a result, the current diamonds, and a map index and map type.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_MAP_DELOCK_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public uint dwMapIndex;
        public uint dwMapType;
        public int iRet;
    }
}
