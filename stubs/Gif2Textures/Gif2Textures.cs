// Stand-in for Gif2Textures: the game's files only name its namespace (using Gif2Textures;) and call nothing of it.
namespace Gif2Textures
{
    internal static class NamespaceOnly
    {
    }
}
