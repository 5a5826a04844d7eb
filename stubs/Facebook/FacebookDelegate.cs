// Stand-in for Facebook.Unity.FacebookDelegate<T> (Facebook SDK for Unity).
namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
