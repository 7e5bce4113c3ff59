/*
 * Holds two unsigned fields, dwTaskId and dwType, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_TASK_CHECK_REQ : TdrStruct
    {
        public uint dwTaskId;
        public uint dwType;
    }
}
