// Stand-in for Firebase.FirebaseApp (Firebase Unity SDK).
using System.Threading.Tasks;

namespace Firebase
{
	public class FirebaseApp
	{
		static FirebaseApp __defaultInstance;

		public static FirebaseApp DefaultInstance { get { return __defaultInstance ?? (__defaultInstance = new FirebaseApp()); } }

		internal string databaseUrl;

		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			// Always returns Available; the real check can report failures.
			return Task.Run(() => DependencyStatus.Available);
		}
	}
}
