// Stand-in for PriveLio.PlatformContext (device platform service); the game uses it only as the type of PriveLio.Context.BMPlatform.
namespace PriveLio
{
	public class PlatformContext
	{
	}
}
