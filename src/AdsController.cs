/*
 * Loads and shows a rewarded video ad through the Pangle SDK and grants the reward when playback
 * finishes. Start requests one ad, and the load listener stores it in rewardAd and attaches the
 * interaction and download listeners. The cache callback then marks the ad downloaded, and ShowAds
 * plays it only after that; otherwise ShowAds returns a status message and requests an ad if none
 * is held. OnVideoComplete dispatches on AdsType, so callers must set it (and getSkillUi for
 * upgrades) before showing. Closing the ad clears rewardAd and requests the next one, so at most
 * one ad is held at a time.
 */
using UnityEngine;
using ByteDance.Union;

public class AdsController : UnitySingleton<AdsController> {

    /// <summary>
    /// Gates both loading and showing; nothing in this class ever sets it to false.
    /// </summary>
    private bool adsIsOn = true;

    public bool AdsIsOn { get { return adsIsOn; } }

    //包含商店，复活等
    private E_AdsType adsType;

    /// <summary>
    /// Read only when the video finishes, so it must be set before ShowAds is called.
    /// </summary>
    public E_AdsType AdsType { get { return adsType; } set { adsType = value; } }

    /// <summary>
    /// Creates the SDK's AdNative on first access and reuses it for every later load.
    /// </summary>
    private AdNative AdNative {
        get {
            if (adNative == null) {
                adNative = SDK.CreateAdNative();    
            }
            return adNative; 
        }
    }
    private AdNative adNative;

    private RewardVideoAd rewardAd;

    /// <summary>
    /// Receives the upgrade reward; when null, a completed Intensify video grants nothing.
    /// </summary>
    public GetSkillUi getSkillUi;

    private void Awake()
    {
        // Keeps the held ad and its listeners alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        LoadAds();
    }

    private void Update()
    {
    }

    public void OnVideoComplete()
    {
        switch (adsType)
        {
            // Sets timeScale back to 1 before reviving, so play resumes at normal speed.
            case E_AdsType.Resurrection:
                //复活
                Time.timeScale = 1;
                //恢复背景音乐
                UnitySingleton<AudioManager>.Instance.PlayAllBGMs(AudioType.Fight);
                UnitySingleton<GameManager>.Instance.ReLife();
                break;
            case E_AdsType.Intensify:
                if (getSkillUi != null)
                {
                    getSkillUi.WatchAdsSuccess();
                }
                break;
            default:
                break;
        }
    }

    private void LoadAds()
    {
        string codeId = "YOUR_REWARD_VIDEO_CODE_ID";
        // Requests only when ads are on and no ad is held. rewardAd stays null until the load
        // callback, so a second call before that sends another request.
        if (AdsIsOn && rewardAd == null)
        {
            AdSlot adSlot = new AdSlot.Builder().SetCodeId(codeId)
                .SetSupportDeepLink(true)
                .SetImageAcceptedSize(1080, 1920)
                .SetRewardName("跳过等待") // 奖励的名称
                .SetRewardAmount(1) // 奖励的数量
                .SetUserID(SystemInfo.deviceUniqueIdentifier)//用户id
                .SetMediaExtra("media_extra") //附加参数
                .SetOrientation(AdOrientation.Horizontal)//必填参数，期望视频的播放方向
                .Build();
            AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this));
        }
    }

    /// <summary>
    /// Returns a status string for the player; the reward itself arrives later through
    /// OnVideoComplete, not through this return value.
    /// </summary>
    public string ShowAds()
    {

        if (!AdsIsOn)
        {
            return "广告未开启";
        }

        if (rewardAd != null)
        {
            if (rewardAd.IsDownloaded)
            {
                rewardAd.ShowRewardVideoAd();
                return "视频加载成功";
            }
            else
            {
                return "视频未加载,请检查网络并稍等";
            }
        }
        else
        {
            // The caller gets the not-loaded message and must call again once the new ad has
            // loaded and cached.
            LoadAds();
            return "视频未加载,请检查网络并稍等";
        }
    }

    private sealed class RewardVideoAdListener : ByteDance.Union.IRewardVideoAdListener
    {
        private AdsController example;
        public RewardVideoAdListener(AdsController example)
        {
            this.example = example;
        }

        public void OnError(int code, string message)
        {
            Debug.LogError("OnRewardError: " + message);
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            Debug.Log("OnRewardVideoAdLoad");
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(example));
            ad.SetDownloadListener(new AppDownloadListener(example));
            // The ad is stored before it is cached, so IsDownloaded stays false until
            // OnRewardVideoCached runs.
            example.rewardAd = ad;
        }

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {
        }

        public void OnRewardVideoCached()
        {
            Debug.Log("OnRewardVideoCached");
            if (example.rewardAd != null)
            {
                example.rewardAd.IsDownloaded = true;
            }
        }
    }

    private sealed class RewardAdInteractionListener : ByteDance.Union.IRewardAdInteractionListener
    {
        private AdsController example;
        public RewardAdInteractionListener(AdsController example)
        {
            this.example = example;
        }

        public void OnAdShow()
        {
            Debug.Log("rewardVideoAd show");
        }

        public void OnAdVideoBarClick()
        {
            Debug.Log("rewardVideoAd bar click");
        }

        public void OnAdClose()
        {
            Debug.Log("rewardVideoAd close");
            // Clearing the ad must come before LoadAds, which does nothing while rewardAd is set.
            example.rewardAd = null;
            example.LoadAds();
        }

        public void OnVideoComplete()
        {
            Debug.Log("rewardVideoAd complete");

            // The reward is granted on video completion; OnRewardVerify only logs.
            example.OnVideoComplete();
        }

        public void OnVideoError()
        {
            Debug.LogError("rewardVideoAd error");
        }

        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            Debug.Log("verify:" + rewardVerify + " amount:" + rewardAmount +
                " name:" + rewardName);
        }
    }

    /// <summary>
    /// Stores the loaded ad the same way RewardVideoAdListener does, but its cache callback does
    /// not set IsDownloaded.
    /// </summary>
    private sealed class ExpressRewardVideoAdListener : ByteDance.Union.IRewardVideoAdListener
    {
        private AdsController example;
        public ExpressRewardVideoAdListener(AdsController example)
        {
            this.example = example;
        }

        public void OnError(int code, string message)
        {
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(example));
            ad.SetDownloadListener(new AppDownloadListener(example));
            example.rewardAd = ad;
        }

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {
        }

        public void OnRewardVideoCached()
        {
            Debug.Log("OnExpressRewardVideoCached");
        }
    }

    /// <summary>
    /// Only logs the download progress of an advertised app and changes no state.
    /// </summary>
    private sealed class AppDownloadListener : ByteDance.Union.IAppDownloadListener
    {
        private AdsController example;
        public AppDownloadListener(AdsController example)
        {
            this.example = example;
        }

        public void OnIdle()
        {
        }

        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("下载中，点击下载区域暂停");
        }

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("下载暂停，点击下载区域继续");
        }

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.LogError("下载失败，点击下载区域重新下载");
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
            Debug.Log("下载完成，点击下载区域重新下载");
        }

        public void OnInstalled(string fileName, string appName)
        {
            Debug.Log("安装完成，点击下载区域打开");
        }
    }
}
