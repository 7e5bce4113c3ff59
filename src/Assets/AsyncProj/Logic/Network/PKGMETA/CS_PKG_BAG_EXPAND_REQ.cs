/*
 * Wraps one unsigned field, dwID, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_BAG_EXPAND_REQ : TdrStruct
    {
        public uint dwID;
    }
}
