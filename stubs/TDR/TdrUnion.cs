// Stand-in for Tencent's TDR runtime (tsf4g_tdr_csharp): a TDR union; only its members that are set are packed.
namespace tsf4g_tdr_csharp
{
    public abstract class TdrUnion : TdrStruct
    {
    }
}
