// Stand-in for PriveLio.AppsFlyerManager (AppsFlyer service wrapper); the game uses it only as the type of PriveLio.Context.AppsFlyerHelper.
namespace PriveLio
{
	public class AppsFlyerManager
	{
	}
}
