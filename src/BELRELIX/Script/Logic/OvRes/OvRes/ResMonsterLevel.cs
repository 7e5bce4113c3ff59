/*
 * Row whose one declared field is the int iID.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResMonsterLevel : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
    }
}
