// Stand-in for Firebase.Auth.Credential (Firebase Authentication for Unity).
namespace Firebase.Auth
{
	public class Credential
	{
		internal string accessToken;
	}
}
