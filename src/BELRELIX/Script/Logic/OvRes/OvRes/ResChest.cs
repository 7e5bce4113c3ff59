/*
 * Row with a 10-slot ChestItem array and a byte bParaNum next to it.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResChest : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public ChestItem[] astPara = new ChestItem[10];
        public byte bParaNum;
    }
}
