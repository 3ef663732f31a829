// Stand-in for the Pangle SDK's entry point SDK and AdNative (the ad SDK is not available here).
namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }
    }

    // Serves every request at once with a loaded and cached ad.
    public class AdNative
    {
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            listener.OnRewardVideoAdLoad(new RewardVideoAd(adSlot));
            listener.OnRewardVideoCached();
        }
    }
}
