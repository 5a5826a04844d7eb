// Stand-in for Facebook.Unity.ILoginResult (Facebook SDK for Unity).
namespace Facebook.Unity
{
	public interface ILoginResult : IResult
	{
	}
}
