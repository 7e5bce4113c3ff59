/*
 * A TdrStruct record with three uint fields and no behaviour.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ChestItem : TdrStruct, tsf4g_csharp_interface
    {
        public uint dwItemID;
        public uint dwItemNum;
        public uint dwItemType;
    }
}
