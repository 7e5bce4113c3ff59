namespace PKGMETA
{
    public class CS_CMD_ID
    {
        public const ushort CS_CMD_MYSTERY_SHOP_INFO = 1219;
        public const ushort CS_CMD_MYSTERY_SHOP_REFRESH_LIM_TIME = 1223;
        public const ushort CS_CMD_ACCOUNT_BIND = 1248;   // the answer to CS_CMD_TGP_ACCOUNT_BIND (the server answers id + 1)
        public const ushort CS_CMD_TGP_ACCOUNT_BIND = 1247;
    }
}
