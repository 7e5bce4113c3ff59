/*
 * Holds astMails and astSysMails, 20 MAIL_CELL slots each that start null, with a separate uint
 * count for each.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class MAIL_BOX : TdrStruct
    {
        public MAIL_CELL[] astMails = new MAIL_CELL[20];
        public MAIL_CELL[] astSysMails = new MAIL_CELL[20];
        public uint dwCount;
        public uint dwSysMailCount;
    }
}
