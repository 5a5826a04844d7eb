/*
 * Interstitial variant of FullScreen, built only through Create. Its INTERSTITIAL type makes a
 * close after showing report success, and Show forwards both the shown and the closed callbacks.
 */
using System;

namespace PriveLio.Promotion
{
    public class Interstitial : FullScreen
    {
        Interstitial(string adNetwork, string primaryKey, string placementID) : base(adNetwork, primaryKey, placementID)
        {
        }

        public override AdManager.AdType AdType { get { return AdManager.AdType.INTERSTITIAL; } }

        public static Interstitial Create(string adNetwork, string primaryKey, string placementID)
        {
            return new Interstitial(adNetwork, primaryKey, placementID);
        }

        public void Show(string zone, Action onShown, Action<bool> onClosed)
        {
            ShowAd(zone, onShown, onClosed);
        }
    }
}
