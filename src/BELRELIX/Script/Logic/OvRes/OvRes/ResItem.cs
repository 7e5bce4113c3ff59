/*
 * Row with a 10-slot int Para array next to a byte bParaNum, three other byte fields and four
 * 64-byte text buffers.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResItem : TdrStruct, tsf4g_csharp_interface
    {
        public int iItemID;
        public int[] Para = new int[10];
        public byte bItemEffType;
        public byte bParaNum;
        public byte bUseAutomatically;
        public byte bUseOpportunity;
        public int iTypeID;
        public byte[] szDesc = new byte[64];
        public byte[] szIconName = new byte[64];
        public byte[] szItemName = new byte[64];
        public byte[] szJump = new byte[64];
    }
}
