// Stand-in for Firebase.Auth.FacebookAuthProvider (Firebase Authentication for Unity).
namespace Firebase.Auth
{
	public static class FacebookAuthProvider
	{
		public static Credential GetCredential(string accessToken)
		{
			return new Credential { accessToken = accessToken };
		}
	}
}
