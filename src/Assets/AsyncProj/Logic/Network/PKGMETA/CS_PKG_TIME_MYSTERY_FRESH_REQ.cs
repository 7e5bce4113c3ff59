/*
 * Wraps one signed int, iNum, as its only field.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_TIME_MYSTERY_FRESH_REQ : TdrStruct
    {
        public int iNum;
    }
}
