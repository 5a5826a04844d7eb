// Stand-in for GoogleMobileAds.Api.AdPosition (Google Mobile Ads plug-in).
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The plug-in enum also has corner and centre positions.
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
    }
}
