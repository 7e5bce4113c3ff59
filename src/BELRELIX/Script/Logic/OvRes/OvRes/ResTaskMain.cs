/*
 * Row of an int ID, a 20-slot DT_PARAM array and a uint dwTaskType.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResTaskMain : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public DT_PARAM[] astParamList = new DT_PARAM[20];
        public uint dwTaskType;
    }
}
