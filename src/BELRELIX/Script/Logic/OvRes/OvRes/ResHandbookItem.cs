/*
 * Minimal row: an int iItemID and a byte bType that ranges from 0 to 255.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResHandbookItem : TdrStruct, tsf4g_csharp_interface
    {
        public int iItemID;
        public byte bType;
    }
}
