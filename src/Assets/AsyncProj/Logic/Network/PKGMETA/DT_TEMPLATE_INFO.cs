/*
 * Holds a template id, a uint count and a ten-slot array of unsigned arguments.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_TEMPLATE_INFO : TdrStruct
    {
        public uint[] Args = new uint[10];
        public uint dwCount;
        public ushort wTemplateId;
    }
}
