// Stand-in for GoogleMobileAds.Api.BannerView (Google Mobile Ads plug-in): a banner that loads at once and shows itself when loaded.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        /// <summary>
        /// Handlers for these three events are dropped, unlike in the plug-in, which raises them.
        /// </summary>
        public event EventHandler<EventArgs> OnAdOpening { add { } remove { } }
        public event EventHandler<EventArgs> OnAdClosed { add { } remove { } }
        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        public readonly string adUnitId;
        public readonly AdSize adSize;
        public readonly AdPosition position;

        public AdRequest Request { get; private set; }
        public bool Loaded { get; private set; }
        public bool Visible { get; private set; }
        public bool Destroyed { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            if (Destroyed)
                return;

            Request = request;

            if (string.IsNullOrEmpty(adUnitId))
            {
                if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
                return;
            }

            Loaded = true;
            Visible = true;

            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            Visible = Loaded && !Destroyed;
        }

        public void Hide()
        {
            Visible = false;
        }

        public void Destroy()
        {
            Destroyed = true;
            Loaded = false;
            Visible = false;
        }

        public string MediationAdapterClassName()
        {
            // Returns a fixed adapter name once loaded; the plug-in reports the adapter that
            // actually served the ad.
            return Loaded ? "AdMobAdapter" : null;
        }
    }
}
