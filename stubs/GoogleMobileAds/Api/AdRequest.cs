// Stand-in for GoogleMobileAds.Api.AdRequest and its Builder (Google Mobile Ads plug-in).
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public readonly Dictionary<string, string> extras;

        AdRequest(Dictionary<string, string> extras)
        {
            this.extras = extras;
        }

        public class Builder
        {
            Dictionary<string, string> __extras = new Dictionary<string, string>();

            public Builder AddExtra(string key, string value)
            {
                __extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new Dictionary<string, string>(__extras));
            }
        }
    }
}
