/*
 * Numbers five mail and HP requests as enum members, all even values from 1132 to 1144.
 */
namespace PKGMETA
{
    public enum CS_Item
    {
        CS_PKG_GET_MAIL_ALL_REQ=1132,
        CS_PKG_SEND_MAIL_REQ=1134,
        CS_PKG_FETCH_MAIL_REQ=1136,
        CS_PKG_HP_QUERY_REQ=1142,
        CS_PKG_HP_DEL_REQ=1144,
    }
}
