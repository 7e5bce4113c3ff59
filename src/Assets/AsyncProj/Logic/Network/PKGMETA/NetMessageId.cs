/*
 * Holds one ushort message id constant, OpenAllChest, outside the MSGID class.
 */
namespace PKGMETA
{
    public class NetMessageId
    {
        public const ushort OpenAllChest = 1098;
    }
}
