/*
 * Exercises the ad manager on the simulated engine, driving Run, Stop, banner and show calls while
 * frames advance through Engine.Frame or Engine.Run. Each test resets the engine and builds a
 * fresh AdManager on a GameObject, so no ad state carries over between tests. Show calls report
 * through callbacks that arrive on a later frame, so NextFrame checks that nothing was delivered
 * yet and then steps one frame to collect the result. The "Engine" collection keeps xunit from
 * running these tests in parallel with others that share the static engine.
 */
using System;
using PriveLio;
using PriveLio.Promotion;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AdsTests
{
    AdManager ads;

    public AdsTests()
    {
        Engine.Reset();
        var go = new GameObject("AdManager");
        // The object stays inactive until admobID is assigned, so the component is enabled only
        // after the ID is in place.
        go.SetActive(false);
        ads = go.AddComponent<AdManager>();
        ads.admobID = "stringart-app";
        go.SetActive(true);
    }

    /// <summary>
    /// The Assert.Null proves the callback is not invoked synchronously inside show; the result
    /// stays null if the callback does not fire within the single 0.02 s frame.
    /// </summary>
    bool? NextFrame(Action<Action<bool>> show)
    {
        bool? result = null;
        show(success => result = success);
        Assert.Null(result);
        Engine.Frame(0.02f);
        return result;
    }

    bool? Interstitial(string zone, bool isEnter)
    {
        return NextFrame(onClose => ads.ShowInterstitial(zone, isEnter, onClose));
    }

    [Fact]
    public void RunWithDefaultModeShowsBannerAndLoadsInterstitialAndVideo()
    {
        Assert.Same(ads, Context.AdManager);
        // The non-enter playscene zone has a 60 s interval, which the later Engine.Run(61f) steps
        // just past; the enter variant has no zone at all.
        Assert.Equal(60f, AdManager.Config.GetZoneByCondition("playscene", false).Interval);
        Assert.Null(AdManager.Config.GetZoneByCondition("playscene", true));

        ads.Run();

        Assert.True(ads.Running);
        Assert.IsType<AdMobBannerImpl>(ads.BannerInst);
        Assert.True(ads.BannerInst.IsLoaded && ads.BannerInst.IsVisible);
        Assert.True(ads.InterstitialInst.IsLoaded);
        Assert.True(ads.IsPossibleToShowVideo());

        ads.SetAdsMuted(true);
        Assert.True(GoogleMobileAds.Api.MobileAds.Muted);
        Assert.Equal(0f, GoogleMobileAds.Api.MobileAds.Volume);
    }

    /// <summary>
    /// The mode is an int of AdManagerMode flags: Banner alone leaves interstitial and video
    /// unloaded, while Interstitial plus Video leaves the banner hidden.
    /// </summary>
    [Theory]
    [InlineData(AdManagerMode.Banner, true, false, false)]
    [InlineData(AdManagerMode.Interstitial | AdManagerMode.Video, false, true, true)]
    public void RunWithModeLeavesOutWhatTheModeLeavesOut(int mode, bool banner, bool interstitial, bool video)
    {
        ads.Run(mode);

        Assert.Equal(banner, ads.BannerInst.IsVisible);
        Assert.Equal(interstitial, ads.InterstitialInst.IsLoaded);
        Assert.Equal(video, ads.VideoInst.IsLoaded);
        Assert.Equal(video, ads.IsPossibleToShowVideo());
    }

    [Fact]
    public void ShowInterstitialKeepsZoneIntervalAndSkips()
    {
        ads.Run();
        AdManager.AdType shown = AdManager.AdType.NONE;
        ads.OnShown += type => shown = type;

        // Trace: the first show succeeds and counts impression 1. Repeats inside the 60 s interval
        // fail, and so do the enter variant and an unknown zone. After 61 s, SkipInterstitialOnce
        // swallows only the next attempt, and the one after it counts impression 2.
        // SkipInterstitial(30) then blocks shows for 30 s, so after 31 s impression 3 goes
        // through.
        Assert.True(Interstitial("playscene", false));
        Assert.Equal(AdManager.AdType.INTERSTITIAL, shown);
        Assert.Equal(1, ads.ImpressionCount);
        Assert.False(Interstitial("playscene", false));
        Assert.False(Interstitial("playscene", true));
        Assert.False(Interstitial("nozone", false));

        Engine.Run(61f);
        ads.SkipInterstitialOnce();
        Assert.False(Interstitial("playscene", false));
        Assert.True(Interstitial("playscene", false));

        Engine.Run(61f);
        ads.SkipInterstitial(30);
        Assert.False(Interstitial("playscene", false));
        Engine.Run(31f);
        Assert.True(Interstitial("playscene", false));
        Assert.Equal(3, ads.ImpressionCount);
    }

    [Fact]
    public void ShowVideoCallsBackNextFrame()
    {
        ads.Run();

        Assert.True(NextFrame(onClose => ads.ShowVideo("clearpopup", onClose)));
        Assert.Equal(1, ads.ImpressionCount);
        Assert.True(ads.IsPossibleToShowVideo());

        ads.Stop();
        ads.Run(AdManagerMode.Banner | AdManagerMode.Interstitial);

        // Without the Video flag, ShowVideo reports false on the next frame and the impression
        // count stays at 1.
        Assert.False(NextFrame(onClose => ads.ShowVideo("clearpopup", onClose)));
        Assert.Equal(1, ads.ImpressionCount);
    }

    [Fact]
    public void StopDestroysBannerAndInterstitial()
    {
        ads.Run();
        ads.Stop();

        Assert.False(ads.Running);
        Assert.False(ads.BannerInst.IsLoaded || ads.BannerInst.IsVisible);
        Assert.False(ads.InterstitialInst.IsLoaded);
        Assert.False(Interstitial("playscene", false));
        // Stop tears down the banner and the interstitial, but video stays possible afterwards.
        Assert.True(ads.IsPossibleToShowVideo());
    }

    [Fact]
    public void BannerHidesShowsAndReloads()
    {
        ads.Run();

        ads.HideBanner();
        Assert.False(ads.BannerInst.IsVisible);
        ads.ShowBanner();
        Assert.True(ads.BannerInst.IsVisible);

        ads.HideBanner();
        ads.BannerReload();
        Assert.True(ads.BannerInst.IsLoaded && ads.BannerInst.IsVisible);
        // The expected height adds Screen.dpi / 160 truncated to an int to the banner's own
        // height; at 320 dpi that is 2 extra pixels.
        Assert.Equal(ads.BannerInst.GetBannerHeightInPixel() + (int)(Screen.dpi / 160f), AdManager.GetBannerHeightInPixel());
    }
}
