/*
 * A TdrStruct record holding only one signed int field, iID.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class HeroCompositeCondition : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
    }
}
