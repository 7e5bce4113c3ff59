/*
 * Holds bType as a byte and dwValue as a uint.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_MAIN_TASK_PRA : TdrStruct
    {
        public byte bType;
        public uint dwValue;
    }
}
