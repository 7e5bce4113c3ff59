/*
 * Row of a uint dwID and two 64-byte name buffers.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResTutorial : TdrStruct, tsf4g_csharp_interface
    {
        public uint dwID;
        public byte[] szChapterName = new byte[64];
        public byte[] szName = new byte[64];
    }
}
