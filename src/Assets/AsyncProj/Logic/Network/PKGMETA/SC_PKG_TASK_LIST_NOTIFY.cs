/*
 * Carries a type, a key count and two 20-slot arrays, one for maps and one for tasks, each with
 * its own uint count; the task slots start null.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_TASK_LIST_NOTIFY : TdrStruct
    {
        public DT_MAP_INFO[] astMapList = new DT_MAP_INFO[20];
        public DT_TASK_MSG[] astTaskList = new DT_TASK_MSG[20];
        public uint dwCount;
        public uint dwCurKeyNum;
        public uint dwMapCount;
        public uint dwType;
    }
}
