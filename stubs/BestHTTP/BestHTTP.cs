// Stand-in for BestHTTP: the game's files only name its namespace (using BestHTTP;) and call nothing of it.
namespace BestHTTP
{
    internal static class NamespaceOnly
    {
    }
}
