// Stand-in for Tencent's security SDK (namespace tss): the game names the namespace and calls nothing in it.
namespace tss
{
    public static class TssSdk
    {
    }
}
