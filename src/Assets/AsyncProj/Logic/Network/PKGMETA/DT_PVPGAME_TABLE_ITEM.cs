/*
 * Holds dwScore and two 64-byte buffers, szAccName and szPic.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_PVPGAME_TABLE_ITEM : TdrStruct
    {
        public uint dwScore;
        public byte[] szAccName = new byte[64];
        public byte[] szPic = new byte[64];
    }
}
