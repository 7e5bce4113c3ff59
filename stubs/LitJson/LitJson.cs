// Stand-in for LitJson: the game's files only name its namespace (using LitJson;) and call nothing of it.
namespace LitJson
{
    internal static class NamespaceOnly
    {
    }
}
