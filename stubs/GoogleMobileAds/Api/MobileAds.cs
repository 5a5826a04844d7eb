// Stand-in for GoogleMobileAds.Api.MobileAds (Google Mobile Ads plug-in): the SDK's app-wide settings.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string AppId { get; private set; }
        public static bool Muted { get; private set; }
        public static float Volume { get; private set; } = 1f;

        /// <summary>
        /// Only stores the id, where the real call starts the SDK.
        /// </summary>
        public static void Initialize(string appId)
        {
            AppId = appId;
        }

        public static void SetApplicationMuted(bool muted)
        {
            Muted = muted;
        }

        public static void SetApplicationVolume(float volume)
        {
            Volume = volume;
        }
    }
}
