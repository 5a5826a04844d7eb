// Stand-in for GoogleMobileAds.Api.AdFailedToLoadEventArgs (Google Mobile Ads plug-in).
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
