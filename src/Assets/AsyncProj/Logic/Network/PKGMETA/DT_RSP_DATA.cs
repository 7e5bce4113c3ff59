/*
 * Pairs an int error number with a whole-role data record that stays null until assigned.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_RSP_DATA : TdrStruct
    {
        public int iErrNo;
        public DT_WHOLE_ROLE_DATA stWholeRoleData;
    }
}
