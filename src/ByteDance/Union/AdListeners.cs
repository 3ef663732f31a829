/*
 * Declares the callback contracts an app implements to receive ad load results and user
 * interactions from the ad SDK, plus enums for ad orientation and slot kind. Each load listener
 * pairs OnError, which carries an error code and message, with a success callback that hands over
 * the loaded ad or list of ads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public enum AdOrientation
    {
        Vertical,
        Horizontal,
    }

    public enum AdSlotType
    {
        Banner,
        InteractionAd,
        Splash,
        CachedSplash,
        Feed,
        RewardVideo,
        FullScreenVideo,
        DrawFeed,
    }

    /// <summary>
    /// Banner click and show callbacks carry an int type argument supplied by the SDK.
    /// </summary>
    public interface IBannerAdInteractionListener
    {
        void OnAdClicked(int type);
        void OnAdShow(int type);
    }

    public interface IBannerAdListener
    {
        void OnError(int code, string message);
        void OnBannerAdLoad(BannerAd ad);
    }

    /// <summary>
    /// Reports the chosen dislike option by index and text, or a cancel or refusal.
    /// </summary>
    public interface IDislikeInteractionListener
    {
        void OnSelected(int index, string value);
        void OnCancel();
        void OnRefuse();
    }

    public interface IDrawFeedAdListener
    {
        void OnError(int code, string message);
        void OnDrawFeedAdLoad(IList<DrawFeedAd> ads);
    }

    public interface IExpressAdListener
    {
        void OnError(int code, string message);
        void OnExpressAdLoad(List<ExpressAd> ads);
    }

    public interface IFeedAdListener
    {
        void OnError(int code, string message);
        void OnFeedAdLoad(IList<FeedAd> ads);
    }

    /// <summary>
    /// Interaction ads report clicks, showing and dismissal without arguments.
    /// </summary>
    public interface IInteractionAdInteractionListener
    {
        void OnAdClicked();
        void OnAdShow();
        void OnAdDismiss();
    }

    public interface IInteractionAdListener
    {
        void OnError(int code, string message);
        void OnInteractionAdLoad(InteractionAd ad);
    }

    public interface INativeAdListener
    {
        void OnError(int code, string message);
        /// <summary>
        /// Passes the underlying Java list object alongside the wrapped NativeAd.
        /// </summary>
        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }

    public interface ISplashAdListener
    {
        void OnError(int code, string message);
        void OnSplashAdLoad(BUSplashAd ad);
    }
}
