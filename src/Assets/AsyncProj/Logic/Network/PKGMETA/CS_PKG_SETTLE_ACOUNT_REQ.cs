/*
 * Bundles a 10-int ChCondValue array, 20-slot DT_SETTLE_ITEM and DT_TASK_MSG arrays, nine uint
 * fields and the ushort wItemCount; dwChapterType is a uint, so CHAPTER_TYPE members need a cast.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_SETTLE_ACOUNT_REQ : TdrStruct
    {
        public int[] ChCondValue = new int[10];
        public DT_SETTLE_ITEM[] astItems = new DT_SETTLE_ITEM[20];
        public DT_TASK_MSG[] astTasks = new DT_TASK_MSG[20];
        public uint dwChapterId;
        public uint dwChapterType;
        public uint dwCombo;
        public uint dwCondCount;
        public uint dwGetGold;
        public uint dwScore;
        public uint dwTaskCount;
        public uint dwTaskId;
        public uint dwTimeStamp;
        public ushort wItemCount;
    }
}
