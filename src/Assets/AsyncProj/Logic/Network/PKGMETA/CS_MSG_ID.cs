/*
 * Numbers the get and buy monthly diamond requests 1203 and 1205.
 */
namespace PKGMETA
{
    public enum CS_MSG_ID
    {
        C_S_GET_MONTHLY_DIAMOND_REQ=1203,
        C_S_BUY_MONTHLY_DIAMOND_REQ=1205,
    }
}
