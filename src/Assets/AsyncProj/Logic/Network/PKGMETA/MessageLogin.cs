/*
 * Lists login-related ids; ROLE_LOGIN_RSP repeats the value 1006 of MSGID.MSG_ROLE_LOGIN_RSP.
 */
namespace PKGMETA
{
    public enum MessageLogin
    {
        DIR_GET_THIRD_LOGIN_ADDR_REQ=1001,
        DIR_GET_THIRD_LOGIN_ADDR_RSP=1002,
        ACC_LOGIN_RSP=1004,
        ROLE_LOGIN_RSP=1006,
        SET_ENCRYPT_KEY=1011,
    }
}
