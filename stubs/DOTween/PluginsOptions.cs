// Stand-in for DOTween: MainTownController names DG.Tweening.Plugins.Options with a using and calls nothing of it.
namespace DG.Tweening.Plugins.Options
{
    internal static class NamespaceOnly
    {
    }
}
