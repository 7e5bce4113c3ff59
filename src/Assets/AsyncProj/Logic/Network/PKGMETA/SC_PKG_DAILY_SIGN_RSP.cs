/*
 * Carries the result, award type and number, signed count and an equipment award record for a
 * daily sign.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_DAILY_SIGN_RSP : TdrStruct
    {
        public int iAwardNum;
        public int iAwardType;
        public int iRet;
        public int iSignedNum;
        public DT_AWARD_EQUIP stAwardEquip;
    }
}
