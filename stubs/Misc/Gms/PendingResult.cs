// Stand-in for Com.Google.Android.Gms.Common.Api.PendingResult<R> (Google Play Services binding).
namespace Com.Google.Android.Gms.Common.Api
{
	public interface PendingResult<R> where R : Result
	{
	}
}
