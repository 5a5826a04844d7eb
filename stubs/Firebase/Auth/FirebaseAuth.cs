// Stand-in for Firebase.Auth.FirebaseAuth (Firebase Authentication for Unity): signs in the one local Facebook user.
using System.Threading.Tasks;
using Facebook.Unity;

namespace Firebase.Auth
{
	public class FirebaseAuth
	{
		static FirebaseAuth __defaultInstance;

		public static FirebaseAuth DefaultInstance { get { return __defaultInstance ?? (__defaultInstance = new FirebaseAuth()); } }

		public FirebaseUser CurrentUser { get; private set; }

		/// <summary>
		/// Checks the token locally, where the real SDK verifies it with Firebase's servers.
		/// </summary>
		public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
		{
			return Task.Run(() =>
			{
				if (credential.accessToken != FB.TokenOf(FB.localUserId))
					throw new FirebaseException(17004, "The supplied auth credential is malformed or has expired.");

				return CurrentUser = new FirebaseUser("uid" + FB.localUserId, FB.localUserName, FB.localUserEmail);
			});
		}

		public void SignOut()
		{
			CurrentUser = null;
		}
	}
}
