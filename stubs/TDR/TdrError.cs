// Stand-in for Tencent's TDR runtime (tsf4g_tdr_csharp): the error codes that pack/unpack return.
namespace tsf4g_tdr_csharp
{
    public class TdrError
    {
        public enum ErrorType
        {
            TDR_NO_ERROR = 0,
            TDR_ERR_SHORT_BUF_FOR_WRITE = -1,
            TDR_ERR_SHORT_BUF_FOR_READ = -2,
            TDR_ERR_NULL_ARRAY = -3,
            TDR_ERR_UNSUPPORTED_TYPE = -4,
        }
    }
}
