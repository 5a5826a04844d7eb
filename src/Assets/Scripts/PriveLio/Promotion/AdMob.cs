/*
 * Wraps a Google Mobile Ads BannerView behind the Banner base class, tracking a status value and a
 * visibility flag. Initialize creates the view (SmartBanner, top or bottom) and subscribes to its
 * events. Load marks it Loading and sends a request; OnAdLoaded or OnAdFailedToLoad then sets the
 * status and reports through admanagerCallback.OnAdLoad. Destroy unsubscribes, destroys the view
 * and nulls it, and Reload chains Destroy, Initialize and Load. Close and leave-application events
 * send analytics, partly via TaskManager.ExecuteOnMainThread.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PriveLio.Diagnostics;


namespace PriveLio.Promotion
{
    /// <summary>
    /// Holder for result delegates; in this file only OnAdLoad is assigned (by Load) and invoked
    /// (by the load handlers).
    /// </summary>
    public class AdManagerCallbackListener
    {
        public Action<bool> OnAdLoad;
        public Action OnAdShown;
        public Action<bool> OnAdClosed;
        public Action<bool> OnRewarded;
    }

    /// <summary>
    /// Ad mob banner implementation.
    /// </summary>
    public class AdMobBannerImpl : Banner
    {
        /// <summary>
        /// Order matters: IsLoadableImpl tests status &lt;= Init, so only None and Init count as
        /// loadable.
        /// </summary>
        enum Status { None, Init, Loading, Loaded, Show }

        /// <summary>
        /// Read only when Initialize creates the view, choosing AdPosition.Bottom or Top; the view
        /// keeps its position until it is rebuilt.
        /// </summary>
        bool onBottom;
        /// <summary>
        /// True after Show until Hide. It keeps native Show and Hide from repeating, and tells
        /// OnAdLoaded to hide a banner that loads before Show is called.
        /// </summary>
        bool visible;

        string adMobId;

        /// <summary>
        /// The two-argument constructor sets "admob". Any other value is reported as the network
        /// name in place of the mediation adapter class.
        /// </summary>
        string networkInConfig;
        private string networkAdapterName;

        GoogleMobileAds.Api.BannerView admob;

        Status status;

        static Action onPopUp;

        public AdMobBannerImpl(bool bannerOnBottom, string adMobId)
        {
            networkInConfig = "admob";
            this.onBottom = bannerOnBottom;
            this.adMobId = adMobId;
        }

        public AdMobBannerImpl(string network, bool bannerOnBottom, string adMobId)
        {
            networkInConfig = network;
            this.onBottom = bannerOnBottom;
            this.adMobId = adMobId;
        }

        public override bool IsVisibleImpl()
        {
            return (admob != null) && visible;
        }

        public override bool IsLoadableImpl()
        {
            // After Destroy the status is Init but admob is null, so this stays false until
            // Initialize builds a new view.
            return (admob != null) && status <= Status.Init;
        }

        public override bool IsLoadedImpl()
        {
            return (admob != null) && (status == Status.Loaded);
        }

        public override int GetBannerHeightInPixel()
        {
            // Uses the same SmartBanner size that Initialize passes to the BannerView.
            var height = NativeInterface.GetBannerHeightInPixel(GoogleMobileAds.Api.AdSize.SmartBanner);

            Debugger.Log("AdMobBannerImpl] GetBannerHeightInPixelImpl :" + height);

            return height;
        }
        public override void Reload()
        {
            if (admob == null)
            {
                Debugger.Log("AdMobBannerImpl] Reload() : admob instance is null");
                return;
            }

            // Destroy nulls admob, so Initialize builds a fresh view. Destroy's Hide also clears
            // visible, so the reloaded banner stays hidden until Show.
            Destroy();
            Initialize();
            Load();
        }

        public override void Initialize()
        {
            if (admob == null)
            {
                admob = new GoogleMobileAds.Api.BannerView(this.adMobId, GoogleMobileAds.Api.AdSize.SmartBanner, onBottom? GoogleMobileAds.Api.AdPosition.Bottom : GoogleMobileAds.Api.AdPosition.Top);

                admob.OnAdLoaded += OnAdLoaded;
                admob.OnAdFailedToLoad += OnAdFailedToLoad;
                admob.OnAdOpening += OnAdOpening;

                admob.OnAdClosed += OnAdClosed;
                admob.OnAdLeavingApplication += OnAdLeavingApplication;
            }

            // Runs even when the view already exists, so calling Initialize again makes the banner
            // loadable.
            status = AdMobBannerImpl.Status.None;
        }

        public override void Load(Action<bool> callback = null)
        {
            Debugger.Assert(admob != null);

            if (admob == null)
            {
                Debugger.Log("AdMobBannerImpl] Load : Banner Instance is null");
                return;
            }

            if (callback != null)
            {
                // A null callback keeps whatever OnAdLoad an earlier Load stored.
                this.admanagerCallback.OnAdLoad = callback;
            }

            status = AdMobBannerImpl.Status.Loading;

            admob.LoadAd(CreateAdRequest());
        }

        public override void Show()
        {
            Debugger.Assert(admob != null);

            if (admob == null)
            {
                return;
            }
            Debugger.Log("AdMobBannerImpl] Banner.Show");

            // The native view is shown only on a change from hidden. Status becomes Show either
            // way, so IsLoadedImpl returns false after Show.
            if (!visible)
            {
                admob.Show();
            }

            status = AdMobBannerImpl.Status.Show;

            this.visible = true;
        }

        public override void Hide()
        {
            Debugger.Assert(admob != null);

            if (admob == null)
            {
                return;
            }
            Debugger.Log("AdMobBannerImpl] OnHide");

			if (visible)
			{
	            admob.Hide();
			}

			visible = false;
        }

        public override void Destroy()
        {
            Debugger.Log("AdMobBannerImpl] OnDestroy");

            if (admob == null)
            {
                return;
            }

            // Hiding first resets visible, so a view built later starts hidden.
            Hide();

            admob.OnAdLoaded -= OnAdLoaded;
            admob.OnAdFailedToLoad -= OnAdFailedToLoad;
            admob.OnAdOpening -= OnAdOpening;

            admob.OnAdClosed -= OnAdClosed;
            admob.OnAdLeavingApplication -= OnAdLeavingApplication;
            admob.Destroy();
            admob = null;

            status = AdMobBannerImpl.Status.Init;
        }

        GoogleMobileAds.Api.AdRequest CreateAdRequest()
        {
            var builder = new GoogleMobileAds.Api.AdRequest.Builder();

            // The npa extra is added only in the EU: "0" when GDPR consent is given, "1"
            // otherwise. Elsewhere the request has no extras.
            if (Platform.IsEU())
            {
                if (Platform.IsGDPRAgreed)
                    builder.AddExtra("npa", "0");
                else
                    builder.AddExtra("npa", "1");
            }

            return builder.Build();
        }

        private void OnAdLoaded(object sender, EventArgs args)
        {
            if(networkInConfig != "admob")
            {
                networkAdapterName = networkInConfig;
            }
            else
            {
                // Empty or null adapter names become "unknown", so the analytics calls always
                // receive a value.
                networkAdapterName = admob.MediationAdapterClassName();

                if (string.IsNullOrEmpty(networkAdapterName))
                {
                    networkAdapterName = "unknown";
                }
            }

            if (!visible)
                admob.Hide();

            // The callback runs before status is set to Loaded, so IsLoadedImpl called inside it
            // still returns false.
            Platform.SafeCallback(admanagerCallback.OnAdLoad, true);

            status = AdMobBannerImpl.Status.Loaded;

            Debugger.Log("AdMobBannerImpl] Banner.LResult : success");
            Debugger.Log("AdMobBannerImpl] adapterName : " + networkAdapterName);
        }

        private void OnAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
        {
            // Going back to None makes IsLoadableImpl true again, so a failed load can be retried.
            status = AdMobBannerImpl.Status.None;
            Platform.SafeCallback(admanagerCallback.OnAdLoad, false);

            Debugger.Log("AdMobBannerImpl] Banner.LResult : " + args.Message);
        }

        private void OnAdOpening(object sender, EventArgs args)
        {
            Debugger.Assert(sender == admob, "sender not match");
            Debugger.Log("AdMobBannerImpl] OnAdOpening");
        }

        void OnAdClosed(object sender, EventArgs args)
        {
            Debugger.Assert(sender == admob, "sender not match");
            Debugger.Log("AdMobBannerImpl] OnAdClosed");

            // The three calls go through TaskManager.ExecuteOnMainThread, each recording the
            // banner click with the adapter name captured in OnAdLoaded.
            TaskManager.ExecuteOnMainThread(() =>
            {
                DWATTHelper.logEvent("impression_v3", "success", "banner", networkAdapterName, AdManager.AdType.BANNER);

                AppsFlyer.trackRichEvent("af_ad_clicked", new Dictionary<string, string> { { "af_ad_type", "banner" }, { "af_ad_network", networkAdapterName }, { "af_ad_zone", "banner" } });

                Firebase.Analytics.FirebaseAnalytics.LogEvent("adclicked", new Firebase.Analytics.Parameter("zone", "banner"), new Firebase.Analytics.Parameter("network", networkAdapterName));
            });
        }

        void OnAdLeavingApplication(object sender, EventArgs args)
        {
            Debugger.Assert(sender == admob, "sender not match");
            Debugger.Log("AdMobBannerImpl] OnAdLeavingApplication - AdapterClassName : " + networkAdapterName);

            // This impression "delay" event with 0f is logged directly on the calling thread. Only
            // the "click" recover point waits for the main thread.
            DWATTHelper.logEvent("impression_v3", "delay", "banner", networkAdapterName, AdManager.AdType.BANNER, 0f);

            TaskManager.ExecuteOnMainThread(() =>
            {
                Platform.SetRecoverPoint("click");
            });
        }

    }

}
