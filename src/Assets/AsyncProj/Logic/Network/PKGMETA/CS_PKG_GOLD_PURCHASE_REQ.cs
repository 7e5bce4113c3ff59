/*
 * Wraps the single unsigned field dwGoldID and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_GOLD_PURCHASE_REQ : TdrStruct
    {
        public uint dwGoldID;
    }
}
