// Stand-in for the Pangle SDK's rewarded video ads (the ad SDK is not available here).
namespace ByteDance.Union
{
    public class RewardVideoAd
    {
        readonly AdSlot slot;
        IRewardAdInteractionListener interactionListener;
        internal IAppDownloadListener downloadListener;

        internal RewardVideoAd(AdSlot slot)
        {
            this.slot = slot;
        }

        public bool IsDownloaded { get; set; }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            interactionListener = listener;
        }

        // Kept only: the video advertises no app, so nothing is downloaded.
        public void SetDownloadListener(IAppDownloadListener listener)
        {
            downloadListener = listener;
        }

        // Plays the whole video at once: shown, watched to the end, reward verified, closed.
        public void ShowRewardVideoAd()
        {
            interactionListener.OnAdShow();
            interactionListener.OnVideoComplete();
            interactionListener.OnRewardVerify(true, slot.rewardAmount, slot.rewardName);
            interactionListener.OnAdClose();
        }
    }

    public class ExpressRewardVideoAd
    {
    }
}
