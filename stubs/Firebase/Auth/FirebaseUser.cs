// Stand-in for Firebase.Auth.FirebaseUser (Firebase Authentication for Unity).
namespace Firebase.Auth
{
	public class FirebaseUser
	{
		internal FirebaseUser(string userId, string displayName, string email)
		{
			UserId = userId;
			DisplayName = displayName;
			Email = email;
		}

		public string UserId { get; private set; }
		public string DisplayName { get; private set; }
		public string Email { get; private set; }
	}
}
