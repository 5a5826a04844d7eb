// Stand-in for Firebase.Database.Query (Firebase Realtime Database for Unity).
using System.Threading.Tasks;

namespace Firebase.Database
{
	public class Query
	{
		internal readonly string[] path;

		internal Query(string[] path)
		{
			this.path = path;
		}

		public Task<DataSnapshot> GetValueAsync()
		{
			return Task.Run(() =>
			{
				if (FirebaseDatabase.denied)
					throw new FirebaseException(-3, "Permission denied");
				lock (FirebaseDatabase.sync)
					return new DataSnapshot(FirebaseDatabase.Find(path)?.ToJsonString());
			});
		}
	}
}
