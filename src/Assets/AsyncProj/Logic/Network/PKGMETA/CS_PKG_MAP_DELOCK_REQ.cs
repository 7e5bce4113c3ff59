/*
 * Holds two unsigned fields, dwMapIndex and dwMapType, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_MAP_DELOCK_REQ : TdrStruct
    {
        public uint dwMapIndex;
        public uint dwMapType;
    }
}
