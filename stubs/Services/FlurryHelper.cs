// Stand-in for PriveLio.FlurryHelper (Flurry analytics service); the game uses it only as the type of PriveLio.Context.Flurry.
namespace PriveLio
{
	public class FlurryHelper
	{
	}
}
