/*
 * Drives banner, interstitial and video ads through Google Mobile Ads from a Configuration loaded
 * in Awake. Awake also registers the component in Context, creates at most one instance per ad
 * type from the configured order and starts loading the video. Run starts banner and interstitial
 * loading, optionally limited by an AdManagerMode bit mask, and Stop destroys them. Show requests
 * must pass readiness checks; on close they raise events, count the impression and record
 * LastDisplayTime, which IsTimeToShow compares against each zone's interval. Failed requests
 * report false to onClose on the next frame.
 */
using System;
using UnityEngine;
using PriveLio;
using PriveLio.Promotion;
using PriveLio.Diagnostics;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// These are plain values 1, 2 and 3, matched against configured order entries. They are not
    /// the bit values used by the Run mode mask.
    /// </summary>
    public enum AdType
    {
        NONE = 0x000,
        INTERSTITIAL = 0x001,
        BANNER = 0x002,
        VIDEO = 0x003,
    }

    public const string Version = "4.0";

    /// <summary>
    /// OnPrevShow fires just before a video or interstitial is shown. OnShown fires only when an
    /// interstitial reports it is on screen. OnClosed fires after each close, once ImpressionCount
    /// and LastDisplayTime are updated.
    /// </summary>
    public event Action<AdType> OnPrevShow;
    public event Action<AdType> OnShown;
    public event Action<AdType> OnClosed;

    public string admobID;

    /// <summary>
    /// Run sets this and Stop clears it. Interstitial checks return false while it is false, but
    /// video checks ignore it.
    /// </summary>
    public bool Running { get; private set; }

    public Video VideoInst { get; private set; }
    public Banner BannerInst { get; private set; }
    public Interstitial InterstitialInst { get; private set; }

    /// <summary>
    /// CreateAdsInstance fills these from the configured entries. Run overwrites them when it is
    /// given a mode other than 0x111.
    /// </summary>
    bool useVideo;
    bool useInterstitial;
    bool useBanner;

    /// <summary>
    /// Static, so it is shared by every AdManager. Awake sets it, and Run, the show checks and the
    /// zone lookup read it.
    /// </summary>
    public static Configuration Config { get; private set; }

    int impressionCount;
    public int ImpressionCount
    {
        get
        {
            return impressionCount;
        }
        private set
        {
            Debugger.Log("AdManager.ImpressionCount : " + value);
            impressionCount = value;
        }
    }


    bool videoAdShown;
    /// <summary>
    /// ShowInterstitial resets this to false before each interstitial; the class itself never sets
    /// it to true.
    /// </summary>
    public bool VideoAdShown
    {
        get
        {
            return videoAdShown;
        }
        set
        {
            videoAdShown = value;
        }
    }

    bool interAdShown;
    /// <summary>
    /// Set to true from the interstitial's shown callback and never reset by this class.
    /// </summary>
    public bool InterstitialAdShown
    {
        get
        {
            return interAdShown;
        }
        set
        {
            interAdShown = value;
        }
    }

    /// <summary>
    /// Starting at -1000 seconds lets the first ad pass any zone interval under 1000 seconds right
    /// after launch: at time 0, 0 - (-1000) = 1000, which is more than an interval of 60. It is
    /// updated after each interstitial or video closes, so a video also restarts the interstitial
    /// interval.
    /// </summary>
    float lastDisplayTime = -1000f;
    private float LastDisplayTime
    {
        get
        {
            return lastDisplayTime;
        }

        set
        {
            Debugger.Log("AdManager.LastDisplayTime : " + value);
            lastDisplayTime = value;
        }
    }

    /// <summary>
    /// True as soon as either full-screen instance has been created, not when one has actually been
    /// displayed.
    /// </summary>
    bool HasDisplayedFullScreen
    {
        get
        {
            return (InterstitialInst != null || VideoInst != null);
        }
    }

    /// <summary>
    /// One-shot flag, consumed by the next IsPossibleToShowInterstitial call that gets past the
    /// Running check.
    /// </summary>
    bool skipInterstitial = false;

    /// <summary>
    /// 0x111 is Banner | Interstitial | Video from AdManagerMode. It means keep the use flags that
    /// CreateAdsInstance derived from the configuration.
    /// </summary>
    int mode = 0x111;

    /// <summary>
    /// Video loading starts here, before Run, because Run only handles banner and interstitial. If
    /// Config is null, Awake stops before initializing ads, so no instance exists.
    /// </summary>
    void Awake()
    {
        Context.AdManager = this;
        Config = Configuration.GetConfig();

        if (Config == null)
        {
            Debugger.Assert(false, "AdManager.Awake configuration is null");
            return;
        }

		GoogleMobileAds.Api.MobileAds.Initialize(admobID);

        CreateAdsInstance();

        if (useVideo)
        {
            RunVideoAds();
        }
    }

    void CreateAdsInstance()
    {
        // Entries whose primaryKey is empty or "none" in any letter case are skipped. For a type
        // listed twice, the later entry's instance replaces the earlier one.
        foreach (var order in Config.order)
        {
            if(order.primaryKey.Equals("none", StringComparison.OrdinalIgnoreCase) || order.primaryKey == string.Empty)
                continue;

            switch (order.adType)
            {
                case AdType.BANNER:
                    useBanner = true;

                    BannerInst = Banner.Create(order.adNetwork, order.primaryKey, true);
                    break;

                case AdType.INTERSTITIAL:
                    useInterstitial = true;

                    InterstitialInst = Interstitial.Create(order.adNetwork, order.primaryKey, order.placementID);
                    break;

                case AdType.VIDEO:
                    useVideo = true;
                    VideoInst = Video.Create(order.adNetwork, order.primaryKey, order.placementID);
                    break;
            }
        }
    }

    /// <summary>
    /// 배너와 인터스티셜 광고를 보낸다.
    /// </summary>
    public void Run(int m = 0x111)
    {
        Debugger.Log("AdManager.Run");

        // Returns before Running is set, so a later Stop only logs a warning.
        if (Profile.IsBigMouth)
        {
            Debugger.Log("AdManager.Run - Stop because user is BigMouth.");
            return;
        }

        if (Running)
        {
            Debugger.Log("AdManager.Run Already Running!!");
            return;
        }

        Running = true;

        Debugger.Assert(Config != null, "AdManager.Run configuration is null");



        mode = m;

        Debugger.Log("AdManager.Run - Mode : " + mode + " Ads Type");

        // Any mode other than 0x111 replaces all three use flags. Example: Run(0x01) keeps only
        // the banner and sets useVideo to false, so the next step destroys the video instance that
        // Awake began loading.
        if (mode != 0x111)
        {
            useVideo = ((mode & AdManagerMode.Video) != 0);
            useInterstitial = ((mode & AdManagerMode.Interstitial) != 0);
            useBanner = ((mode & AdManagerMode.Banner) != 0);
        }

        Debugger.Log("AdManager.Run use Video : " + useVideo + ", Interstiial : " + useInterstitial + ", Banner : " + useBanner);

        // Only the video is torn down here. The banner and interstitial are simply not started
        // when their flags are off.
        if (!useVideo && VideoInst != null)
        {
            VideoInst.Destroy();
        }

        if (useBanner && BannerInst != null)
        {
            RunBannerAds();
        }

        if (useInterstitial && InterstitialInst != null)
        {
            RunInterstitialAds();
        }

    }

    public void Stop()
    {
        Debugger.Log("AdManager.Stop");

        if (!Running)
        {
            Debugger.LogWarning("AdManager.Stop AdManager is not running..");
            return;
        }

        // We destroy showed ads when developer call Stop() 
        if (useBanner && BannerInst != null)
        {
            BannerInst.Destroy();
        }

        if (useInterstitial && InterstitialInst != null)
        {
            InterstitialInst.Destroy();

        }

        // Clearing Running lets Run start again. Stop does not touch the video instance, so a
        // loaded video can still be shown.
        Running = false;
    }

    /// <param name="muted">true 소리끔, false 소리켬</param>
    public void SetAdsMuted(bool muted) {
        // Volume goes to 0 when muted and back to full volume 1 otherwise, alongside the separate
        // muted flag.
        GoogleMobileAds.Api.MobileAds.SetApplicationVolume(muted ? 0f : 1f);
        GoogleMobileAds.Api.MobileAds.SetApplicationMuted(muted);
    }

    /// <summary>
    /// 
    /// 배너 광고를 취급한다.
    /// </summary>

    void RunBannerAds()
    {
        Debugger.Log("AdManager.RunBannerAds");
        // Initialize runs before every load attempt. Show is called only from the load callback,
        // and only when loading succeeded.
        BannerInst.Initialize();

        if (BannerInst.IsLoadable)
        {
            BannerInst.Load((bool success) =>
            {
                if (success)
                    BannerInst.Show();
            });
        }
    }


    #region interstitial ads

    /// <summary>
    /// 인터스티셜 광고를 취급한다.
    /// </summary>
    public void RunInterstitialAds()
    {
        Debugger.Log("AdManager.RunInterstitialAds");

        // Loading only starts here; IsPossibleToShowInterstitial reports true later, once the
        // instance says it is loaded.
        if (InterstitialInst.IsLoadable)
        {
            InterstitialInst.Load();
        }
        
    }
    #endregion

    #region video ads

    /// <summary>
    /// 비디오 광고를 취급한다.
    /// </summary>
    public void RunVideoAds()
    {
        Debugger.Log("AdManager.RunVideoAds");

        // Awake calls this when a video entry exists. IsPossibleToShowVideo returns true only
        // after this load has completed.
        if (VideoInst.IsLoadable)
        {
            VideoInst.Load();
        }
    }

    #endregion


    /// <summary>
    /// 배너광고를 화면에 보이도록 취급한다.
    /// </summary>

    public void ShowBanner()
	{
        
		if (BannerInst != null)
		{
			BannerInst.Show ();
		}
        else
        {
            Debugger.Log("AdManager.ShowBanner : Banner Instance is null");
        }
	}

    public void HideBanner()
    {
        if (BannerInst != null)
        {
            BannerInst.Hide();
        }
        else
        {
            Debugger.Log("AdManager.HideBanner : Banner Instance is null");
        }
    }

    /// <summary>
    /// Does nothing when no banner instance exists, and logs nothing, unlike ShowBanner and
    /// HideBanner.
    /// </summary>
    public void BannerReload()
    {
        if (BannerInst != null)
        {
            BannerInst.Reload();
        }
    }
    #region Skip

    /// <summary>
    /// 다음번 호출되는 인터스티셜 1회에 대해 광고를 스킵한다. 
    /// 예)지도탭,상점 10초간 사용시 클릭을 1회 막음.
    /// </summary>    
    public void SkipInterstitialOnce()
    {
        skipInterstitial = true;
    }

    /// <summary>
    /// Realtime end of the timed skip window. At 0 no window is active, because
    /// realtimeSinceStartup is never below it.
    /// </summary>
    float timeOfEndSkip = 0f;

    /// <summary>
    /// 해당 시간에 따라서 인터스티셜 광고 등장을 스킵한다. 
    /// </summary>
    /// <param name="seconds"> 초단위. 특정 시간동안 인터스티셜 광고 스킵한다.</param>
    public void SkipInterstitial(float seconds = 20)
    {
        Debugger.Log("AdManager.SkipInterstitialForSeconds : " + seconds);
        // Each call replaces the window rather than extending it. Example: at 100 s,
        // SkipInterstitial() sets the end to 120, so IsTimeToShow returns null until 120. Calling
        // SkipInterstitial(5) at 110 then moves the end back to 115.
        timeOfEndSkip = Time.realtimeSinceStartup + seconds;
    }

    #endregion

    #region IsPossibleToShowAds

    /// <summary>
    /// Needs only a configuration and a loaded video instance. Running, the skip flags and zone
    /// intervals do not apply to video.
    /// </summary>
    public bool IsPossibleToShowVideo()
    {
        Debugger.Assert(Config != null, "AdManager.IsPossibleToShowVideo configuration is null");

        if(Config == null)
            return false;

        if (VideoInst == null)
        {
            Debugger.Log("AdManager.IsPossibleToShowVideo video instance is null");
            return false;
        }

        if (VideoInst.IsLoaded)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks run in this order: Running, one-shot skip, instance, Config, zone timing, loaded
    /// state. The one-shot flag is cleared even when a later check would have failed anyway.
    /// </summary>
    public bool IsPossibleToShowInterstitial(string zone, bool isEnter)
    {
        if (!Running)
        {
            Debugger.LogWarning("AdManager.IsPossibleToShowInterstitial Running is false");
            return false;
        }

        if (skipInterstitial)
        {
            Debugger.Log("Flag skipInterstitial is true.");
            skipInterstitial = false;
            return false;
        }

        if (InterstitialInst == null)
        {
            Debugger.Log("AdManager.IsPossibleToShowInterstitial interstitial instance is null");
            return false;
        }

        Debugger.Assert(Config != null, "AdManager.IsPossibleToShowInterstitial configuration is null");

        if (Config == null)
            return false;

        var zoneInfo = IsTimeToShow(zone, isEnter);
        if (zoneInfo == null)
        {
            return false;
        }

        if (InterstitialInst.IsLoaded)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Failures are reported on a later frame through TaskManager.DoNextFrame, so callers never get
    /// onClose synchronously from inside ShowVideo or ShowInterstitial.
    /// </summary>
    void CallbackNextFrame(Action<bool> callback, bool param)
    {
        if (callback != null)
        {
            TaskManager.DoNextFrame(() =>
            {
                callback(param);
            }, 1);
        }
    }

    /// <summary>
    /// Returns the configured zone only when three things hold: no timed skip is active, the zone
    /// resolves for this name and enter/leave condition, and more than the zone's Interval has
    /// passed since the last close. Otherwise returns null.
    /// </summary>
    public InterstitialZone IsTimeToShow(string zoneName, bool isEnter)
    {
        if (timeOfEndSkip > Time.realtimeSinceStartup)
            return null;

        var realZone = Config.GetZoneByCondition(zoneName, isEnter); 
        if (realZone == null)
        {
            return null;
        }

        var passedTime = (Time.realtimeSinceStartup - LastDisplayTime) > realZone.Interval;

        if (!passedTime)
        {
            // Example: with Interval 60, last close at 200 s and now at 230 s, 230 - 200 = 30 is
            // not over 60, so the log reports 60 + 200 - 230 = 30 seconds left. Exactly 60 also
            // fails, because the test is strictly greater.
            var wait = realZone.Interval + LastDisplayTime - Time.realtimeSinceStartup;
            Debugger.Log("AdManager.IsIntervalPassed fail. " + zoneName + " Wait for more " + wait + " seconds");
            return null;
        }

        return realZone;
    }
    #endregion

    #region ShowAds

    /// <summary>
    /// onClose는 다음 프레임에 호출되니 주의!
    /// </summary>

    public void ShowVideo(string zone, Action<bool> onClose = null, int level = 0)
    {
        if (!IsPossibleToShowVideo())
        {
            CallbackNextFrame(onClose, false);
            return;
        }

        // OnPrevShow fires only after the readiness check has passed, so listeners see it only for
        // ads that are about to be shown.
        Platform.SafeCallback(OnPrevShow, AdType.VIDEO);

        ShowVideoAd(zone, onClose);
    }

    public void ShowInterstitial(string zone, bool isEnter, Action<bool> onClose = null)
	{
		bool isPossible = IsPossibleToShowInterstitial(zone, isEnter);

		if (!isPossible)
		{
			CallbackNextFrame(onClose, false);
			return;
		}

        InterstitialZone realZone = Config.GetZoneByCondition(zone, isEnter);

        Platform.SafeCallback(OnPrevShow, AdType.INTERSTITIAL);

        VideoAdShown = false;

        ShowInterstitialAd(zone, onClose);
    }

    void ShowInterstitialAd(string zone, Action<bool> innerOnClose)
    {
        // The first callback runs when the ad appears and the second when it closes with a success
        // flag. On close, the caller's callback runs first and still sees the old ImpressionCount
        // and LastDisplayTime; OnClosed listeners run after both are updated.
        InterstitialInst.Show(zone, () => {
            Platform.SafeCallback(OnShown, InterstitialInst.AdType);

            InterstitialAdShown = true;
        }, (bool success) => {

            Platform.SafeCallback(innerOnClose, success);
            
            ImpressionCount++;

            LastDisplayTime = Time.realtimeSinceStartup;

            Platform.SafeCallback(OnClosed, InterstitialInst.AdType);
        });

    }

    void ShowVideoAd(string zone, Action<bool> innerOnClose)
    {
        float prepareTime = Time.realtimeSinceStartup;

        // Videos have no shown callback, so OnShown never fires for them. The close sequence is
        // the same as for interstitials.
        VideoInst.Show(zone, (bool success) => {

            Platform.SafeCallback(innerOnClose, success);

            ImpressionCount++;

            LastDisplayTime = Time.realtimeSinceStartup;

            Platform.SafeCallback(OnClosed, VideoInst.AdType);
        });

    }
    #endregion

    /// <summary>
    /// Adds the DPI scale factor, truncated to an integer, to the native smart-banner height.
    /// Example: at 480 DPI the factor is 480 / 160 = 3.0, so 3 pixels are added; at 240 DPI, 1.5
    /// truncates to 1.
    /// </summary>
    public static int GetBannerHeightInPixel()
    {
        var scaleFactor = NativeInterface.GetScreenDPI() / 160.0f;
        var bannerHeight = NativeInterface.GetBannerHeightInPixel(GoogleMobileAds.Api.AdSize.SmartBanner) + (int)scaleFactor;
        return bannerHeight;
    }

}
