/*
 * Derives from DT_REWARD_LIST and declares no members of its own.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_CHEST_OPEN_RES_NEW : DT_REWARD_LIST
    {
    }
}
