// Stand-in for JsonFx.Json.JsonReader (JsonFx), handing the work on to System.Text.Json.
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value, JsonWriter.Options);
		}
	}
}
