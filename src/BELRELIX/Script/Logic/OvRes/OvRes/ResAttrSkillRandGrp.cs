/*
 * A TdrStruct record with a single int field and nothing else.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResAttrSkillRandGrp : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
    }
}
