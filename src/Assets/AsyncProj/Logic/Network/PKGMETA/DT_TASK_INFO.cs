/*
 * Declares a record deriving from TdrStruct with no fields of its own.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_TASK_INFO : TdrStruct
    {
    }
}
