// Stand-in for Firebase.Database.DatabaseReference (Firebase Realtime Database for Unity).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase.Database
{
	public class DatabaseReference : Query
	{
		internal DatabaseReference(string[] path) : base(path)
		{
		}

		public DatabaseReference Child(string pathString)
		{
			// Unlike Firebase, this stub does not reject path segments containing . # $ [ or ].
			return new DatabaseReference(path.Concat(pathString.Split('/', StringSplitOptions.RemoveEmptyEntries)).ToArray());
		}

		public Task SetRawJsonValueAsync(string jsonValue)
		{
			return Task.Run(() =>
			{
				if (FirebaseDatabase.denied)
					throw new FirebaseException(-3, "Permission denied");
				JsonNode value = Prune(JsonNode.Parse(jsonValue));
				lock (FirebaseDatabase.sync)
					FirebaseDatabase.Set(path, value);
			});
		}

		static JsonNode Prune(JsonNode node)
		{
			if (node is JsonObject obj)
			{
				foreach (var pair in obj.ToList())
					if (Prune(pair.Value) == null)
						obj.Remove(pair.Key);
			}
			else if (node is JsonArray array)
				foreach (JsonNode item in array)
					Prune(item);
			return node;
		}
	}
}
