/*
 * Describes one task: id, condition id, timestamp and reward flag, plus a 20-slot parameter array
 * and a 20-slot main-task array, each with its own separate count field.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_TASK_MSG : TdrStruct
    {
        public uint[] ParamList = new uint[20];
        public DT_MAIN_TASK_PRA[] astMainTaskPraList = new DT_MAIN_TASK_PRA[20];
        public byte bGetRewardFalg;
        public byte bMainTaskPraNum;
        public uint dwCondId;
        public uint dwParamNum;
        public uint dwTaskId;
        public uint dwTimeStamp;
    }
}
