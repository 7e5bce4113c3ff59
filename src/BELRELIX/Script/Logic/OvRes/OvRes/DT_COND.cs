/*
 * A TdrStruct record pairing a uint field with a signed int.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class DT_COND : TdrStruct
    {
        public uint dwTypeID;
        public int iValue;
    }
}
