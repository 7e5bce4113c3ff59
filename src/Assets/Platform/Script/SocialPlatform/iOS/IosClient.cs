// Stand-in for the iOS MSDK client: the native side is not on this host, so its requests answer as DummyClient's do.
namespace SocialPlatform
{
    public class IosClient : DummyClient
    {
        public IosClient()
        {
            IOSBridge.CreateInstance();
            IOSBridge.Instance.owner = this;
        }
    }
}
