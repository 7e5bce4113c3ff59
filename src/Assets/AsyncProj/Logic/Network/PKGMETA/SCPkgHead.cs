/*
 * Adds no fields to TdrPkgHead, giving TdrPkg a concrete head type with a default constructor.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SCPkgHead : TdrPkgHead
    {
    }
}
