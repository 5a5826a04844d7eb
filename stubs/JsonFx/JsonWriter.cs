// Stand-in for JsonFx.Json.JsonWriter (JsonFx), handing the work on to System.Text.Json.
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), Options);
		}
	}
}
