// Stand-in for Facebook.Unity.AccessToken (Facebook SDK for Unity).
namespace Facebook.Unity
{
	public class AccessToken
	{
		internal AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
	}
}
