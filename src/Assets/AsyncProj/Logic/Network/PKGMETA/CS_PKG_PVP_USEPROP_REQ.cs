/*
 * Holds a 20-slot DT_PROP array, null at first, and wItemCount, a 16-bit ushort.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_PVP_USEPROP_REQ : TdrStruct
    {
        public DT_PROP[] astItems = new DT_PROP[20];
        public ushort wItemCount;
    }
}
