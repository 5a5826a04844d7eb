/*
 * Rewarded video variant of FullScreen, built only through Create. onClosed gets true only when
 * the reward callback fired, and no shown callback is passed.
 */
using System;

namespace PriveLio.Promotion
{
    public class Video : FullScreen
    {
        Video(string adNetwork, string primaryKey, string placementID) : base(adNetwork, primaryKey, placementID)
        {
        }

        public override AdManager.AdType AdType { get { return AdManager.AdType.VIDEO; } }

        public static Video Create(string adNetwork, string primaryKey, string placementID)
        {
            return new Video(adNetwork, primaryKey, placementID);
        }

        public void Show(string zone, Action<bool> onClosed)
        {
            ShowAd(zone, null, onClosed);
        }
    }
}
