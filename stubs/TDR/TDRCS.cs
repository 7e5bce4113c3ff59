// Stand-in for Tencent's TDR runtime (namespace TDRCS): the game's files only name this namespace (using TDRCS;) and call nothing of it.
namespace TDRCS
{
    internal static class NamespaceOnly
    {
    }
}
