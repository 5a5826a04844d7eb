// Stand-in for Com.Google.Android.Gms.Common.Api.Status (Google Play Services binding).
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
