/*
 * Holds the byte bType plus dwCurDiamond and dwCurGold as unsigned ints.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_PVP_START_MATCH_REQ : TdrStruct
    {
        public byte bType;
        public uint dwCurDiamond;
        public uint dwCurGold;
    }
}
