using tsf4g_tdr_csharp;

namespace OvRes
{
    // A row of a TDR resource table, read from its fixed-size bytes.
    public interface tsf4g_csharp_interface
    {
        TdrError.ErrorType load(ref byte[] buffer, int size, ref int usedSize);
    }
}
