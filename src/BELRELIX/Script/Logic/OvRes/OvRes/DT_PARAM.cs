/*
 * A TdrStruct record wrapping a single uint field, with no methods.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class DT_PARAM : TdrStruct
    {
        public uint dwValue;
    }
}
