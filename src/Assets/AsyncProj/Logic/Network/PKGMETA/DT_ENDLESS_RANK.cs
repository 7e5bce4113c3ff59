/*
 * Holds a 20-slot DT_PLAYER_SHARE_DATA array and wNum, a ushort.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_ENDLESS_RANK : TdrStruct
    {
        public DT_PLAYER_SHARE_DATA[] astItems = new DT_PLAYER_SHARE_DATA[20];
        public ushort wNum;
    }
}
