// Stand-in for Firebase.Database.FirebaseDatabase (Firebase Realtime Database for Unity): one JSON tree kept in memory for the process; reads and writes fail while a test sets denied.
using System.Text.Json.Nodes;

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		static FirebaseDatabase __defaultInstance;
		static JsonObject __root = new JsonObject();
		internal static readonly object sync = new object();
		public static bool denied;

		public static FirebaseDatabase DefaultInstance { get { return __defaultInstance ?? (__defaultInstance = new FirebaseDatabase()); } }

		public DatabaseReference RootReference { get { return new DatabaseReference(new string[0]); } }

		internal static JsonNode Find(string[] path)
		{
			JsonNode node = __root;
			for (int i = 0; i < path.Length && node != null; i++)
				node = ChildOf(node, path[i]);
			return node;
		}

		internal static void Set(string[] path, JsonNode value)
		{
			if (path.Length == 0)
			{
				__root = value as JsonObject ?? new JsonObject();
				return;
			}
			JsonNode parent = __root;
			for (int i = 0; i < path.Length - 1; i++)
			{
				JsonNode next = ChildOf(parent, path[i]);
				if (next == null || next is JsonValue)
					Put(parent, path[i], next = new JsonObject());
				parent = next;
			}
			Put(parent, path[path.Length - 1], value);
		}

		static JsonNode ChildOf(JsonNode node, string key)
		{
			int index;
			if (node is JsonArray array)
				return int.TryParse(key, out index) && index >= 0 && index < array.Count ? array[index] : null;
			return node is JsonObject obj && obj.TryGetPropertyValue(key, out JsonNode child) ? child : null;
		}

		static void Put(JsonNode parent, string key, JsonNode value)
		{
			int index;
			if (parent is JsonArray array && int.TryParse(key, out index) && index >= 0)
			{
				while (array.Count <= index)
					array.Add(null);
				array[index] = value;
			}
			else if (value == null)
				parent.AsObject().Remove(key);
			else
				parent.AsObject()[key] = value;
		}
	}
}
