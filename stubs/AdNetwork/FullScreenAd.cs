// Stand-in for the outside full-screen ad network SDK (interstitials and rewarded videos): loads at once, shows, and closes.
using System;

namespace AdNetwork
{
    public class FullScreenAd
    {
        public readonly string appKey;
        public readonly string placementId;
        public readonly bool rewarded;

        public bool IsReady { get; private set; }
        public bool IsDestroyed { get; private set; }

        public FullScreenAd(string appKey, string placementId, bool rewarded)
        {
            this.appKey = appKey;
            this.placementId = placementId;
            this.rewarded = rewarded;
        }

        public void Load(Action<bool> onLoaded)
        {
            IsReady = !IsDestroyed && !string.IsNullOrEmpty(appKey);
            onLoaded(IsReady);
        }

        public void Show(Action onOpened, Action<string, int> onRewarded, Action onClosed)
        {
            if (IsReady)
            {
                IsReady = false;
                UnityEngine.Debug.Log("AdNetwork: " + (rewarded ? "rewarded video " : "interstitial ") + placementId + " shown");

                if (onOpened != null)
                    onOpened();

                if (rewarded)
                    onRewarded("reward", 1);
            }

            onClosed();
        }

        public void Destroy()
        {
            IsReady = false;
            IsDestroyed = true;
        }
    }
}
