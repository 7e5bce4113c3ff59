/*
 * Packs and unpacks a packet made of a head followed by a body union. pack writes the body into a
 * scratch array first, so that the head can store the body length before the head itself is
 * written, and then copies the body after the head. unpack reads the head, checks that the head
 * plus the body fit in size, and unpacks the body from the bytes after bHeadLen.
 */
using System;
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    // A packet: its head, then the member of the body union that is set; the head carries the body length.
    public abstract class TdrPkg<THead, TBody> where THead : TdrPkgHead, new() where TBody : TdrUnion, new()
    {
        public THead stHead = new THead();
        public TBody stBody = new TBody();

        public TdrError.ErrorType pack(ref byte[] buffer, int size, ref int usedSize, uint cutVer = 0)
        {
            byte[] body = new byte[buffer.Length];
            int bodyLen = 0;
            TdrError.ErrorType ret = stBody.pack(ref body, body.Length, ref bodyLen, cutVer);
            if (ret != TdrError.ErrorType.TDR_NO_ERROR)
            {
                return ret;
            }
            stHead.iBodyLen = bodyLen;
            // The first pass only measures the head; its length in usedSize becomes bHeadLen, and
            // the second pass writes the head with that value, which relies on the head fitting in
            // 255 bytes.
            ret = stHead.pack(ref buffer, size, ref usedSize, cutVer);
            stHead.bHeadLen = (byte)usedSize;
            ret = stHead.pack(ref buffer, size, ref usedSize, cutVer);
            if (ret != TdrError.ErrorType.TDR_NO_ERROR)
            {
                return ret;
            }
            // For example, with size 100, a 12-byte head and a 90-byte body the total is 102, so
            // the call fails before any copy.
            if (usedSize + bodyLen > size)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
            }
            Array.Copy(body, 0, buffer, usedSize, bodyLen);
            usedSize += bodyLen;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        public TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int usedSize, uint cutVer = 0)
        {
            TdrError.ErrorType ret = stHead.unpack(ref buffer, size, ref usedSize, cutVer);
            if (ret != TdrError.ErrorType.TDR_NO_ERROR)
            {
                return ret;
            }
            if (stHead.bHeadLen + stHead.iBodyLen > size)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            byte[] body = new byte[stHead.iBodyLen];
            Array.Copy(buffer, stHead.bHeadLen, body, 0, body.Length);
            int bodyLen = 0;
            ret = stBody.unpack(ref body, body.Length, ref bodyLen, cutVer);
            // usedSize counts only the body bytes actually unpacked, which can be fewer than
            // iBodyLen.
            usedSize = stHead.bHeadLen + bodyLen;
            return ret;
        }
    }
}
