// Stand-in for Tencent's security SDK (namespace tss): the game's files only name this namespace (using tss;) and call nothing of it.
namespace tss
{
    internal static class NamespaceOnly
    {
    }
}
