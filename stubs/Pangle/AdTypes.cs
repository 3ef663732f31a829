// Stand-in for the Pangle SDK's ad types that AdListeners.cs only names (the ad SDK is not available here).
namespace ByteDance.Union
{
    public class BannerAd
    {
    }

    public class DrawFeedAd
    {
    }

    public class ExpressAd
    {
    }

    public class FeedAd
    {
    }

    public class InteractionAd
    {
    }

    public class NativeAd
    {
    }

    public class BUSplashAd
    {
    }
}
