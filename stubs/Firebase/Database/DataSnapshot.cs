// Stand-in for Firebase.Database.DataSnapshot (Firebase Realtime Database for Unity).
namespace Firebase.Database
{
	public class DataSnapshot
	{
		readonly string __json;

		internal DataSnapshot(string json)
		{
			__json = json;
		}

		public bool Exists { get { return __json != null; } }

		public string GetRawJsonValue()
		{
			return __json;
		}
	}
}
