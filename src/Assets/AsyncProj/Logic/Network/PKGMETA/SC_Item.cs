/*
 * Lists the ids for the HP query response and the HP delete response.
 */
namespace PKGMETA
{
    public enum SC_Item
    {
        SC_PKG_HP_QUERY_RSP=1143,
        SC_PKG_HP_DEL_RSP=1145,
    }
}
