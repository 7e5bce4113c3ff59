/*
 * Holds dwType as uint and iMapIndex as a signed int.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_TASK_LIST_REQ : TdrStruct
    {
        public uint dwType;
        public int iMapIndex;
    }
}
