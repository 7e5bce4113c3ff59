/*
 * Wraps a single unsigned field, dwFraItemId, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_EQUIP_COMPOSE_REQ : TdrStruct
    {
        public uint dwFraItemId;
    }
}
