using tsf4g_tdr_csharp;

namespace PKGMETA
{
    // The head of a packet: the message id, the head's own length and the length of the body that follows.
    public abstract class TdrPkgHead : TdrStruct
    {
        public ushort wMsgID;
        public byte bHeadLen;
        public int iBodyLen;
    }
}
