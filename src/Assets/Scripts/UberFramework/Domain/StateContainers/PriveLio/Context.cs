/*
 * Holds static references to platform, billing, social and helper objects that any code can reach.
 * Each field is null until it is assigned.
 */
using PriveLio.Store;

namespace PriveLio
{
    public static class Context
    {
        public static PlatformContext BMPlatform;
        public static UncleBillContext UncleBill;
        public static SocialPlatformContext SocialPlatformBase;
        public static FlurryHelper Flurry;
        public static DWATTHelper DWATT;
        public static AdManager AdManager;
        public static AppsFlyerManager AppsFlyerHelper;
    }
}
