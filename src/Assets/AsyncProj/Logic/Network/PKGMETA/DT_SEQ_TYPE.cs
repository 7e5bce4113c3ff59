/*
 * Pairs a sequence number with a type, both 32-bit unsigned.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_SEQ_TYPE : TdrStruct
    {
        public uint dwSeq;
        public uint dwType;
    }
}
