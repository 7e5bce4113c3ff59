// Stand-in for ShareSDK: the game's files only name its namespace (using cn.sharesdk.unity3d;) and call nothing of it.
namespace cn.sharesdk.unity3d
{
    internal static class NamespaceOnly
    {
    }
}
