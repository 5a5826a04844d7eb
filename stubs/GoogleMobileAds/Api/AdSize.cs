// Stand-in for GoogleMobileAds.Api.AdSize (Google Mobile Ads plug-in).
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }
}
