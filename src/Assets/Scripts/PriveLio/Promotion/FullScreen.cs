/*
 * Shared logic for full-screen ads. Load lazily creates one network ad object and reuses it, and
 * it flags a load as pending until the load callback arrives. ShowAd shows the ad; on close it
 * logs the impression, starts the next load and reports whether the view counts as a success.
 * Calls to onClosed are deferred through TaskManager.DoNextFrame on both the not-loaded path and
 * the closed path, rather than run inline.
 */
using System;

namespace PriveLio.Promotion
{
    public abstract class FullScreen
    {
        string __network;
        string __primaryKey;
        string __placementID;
        AdNetwork.FullScreenAd __ad;
        bool __loading;

        protected FullScreen(string adNetwork, string primaryKey, string placementID)
        {
            __network = adNetwork;
            __primaryKey = primaryKey;
            __placementID = placementID;
        }

        public abstract AdManager.AdType AdType { get; }

        /// <summary>
        /// False while a load is pending and once an ad is ready, so callers start a load only when
        /// neither holds.
        /// </summary>
        public bool IsLoadable { get { return !__loading && !IsLoaded; } }

        public bool IsLoaded { get { return __ad != null && __ad.IsReady; } }

        public void Load()
        {
            if (__ad == null)
                __ad = new AdNetwork.FullScreenAd(__primaryKey, __placementID, AdType == AdManager.AdType.VIDEO);

            __loading = true;
            __ad.Load((bool success) => __loading = false);
        }

        public void Destroy()
        {
            if (__ad != null)
                __ad.Destroy();

            __ad = null;
            __loading = false;
        }

        protected void ShowAd(string zone, Action onShown, Action<bool> onClosed)
        {
            if (!IsLoaded)
            {
                TaskManager.DoNextFrame(() => onClosed(false), 1);
                return;
            }

            bool rewarded = false;
            __ad.Show(onShown, (string type, int amount) => rewarded = true, () =>
            {
                TaskManager.DoNextFrame(() =>
                {
                    // Interstitials count as successful on close; a video counts only if its
                    // reward callback fired before closing.
                    bool success = AdType != AdManager.AdType.VIDEO || rewarded;

                    DWATTHelper.logEvent("impression_v3", success ? "success" : "fail", zone, __network, AdType);

                    Load();

                    onClosed(success);
                }, 1);
            });
        }
    }
}
