/*
 * Holds two unsigned fields, dwNum and dwSeq, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_CHANGE_SEQ : TdrStruct
    {
        public uint dwNum;
        public uint dwSeq;
    }
}
