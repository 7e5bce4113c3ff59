/*
 * Wraps only dwSeq, an unsigned 32-bit field, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_CUR_ITEM : TdrStruct
    {
        public uint dwSeq;
    }
}
