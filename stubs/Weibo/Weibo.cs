// Stand-in for the Weibo SDK: the game's files only name its namespace (using Weibo;) and call nothing of it.
namespace Weibo
{
    internal static class NamespaceOnly
    {
    }
}
