// Stand-in for Com.Google.Android.Gms.Common.Api.GoogleApiClient (Google Play Services binding).
namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient
	{
	}
}
