// Stands in for MiniJSON: parses JSON text into Dictionary<string,object>, List<object>, long,
// double, string, bool and null, handing on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Returns null when the text is not JSON.
		public static object Deserialize(string json)
		{
			return Parse(json, false);
		}

		// Shared with Noah's NewJSON, which wants Hashtable and ArrayList instead.
		internal static object Parse(string json, bool legacy)
		{
			if (json == null) return null;
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) {
					return Convert(doc.RootElement, legacy);
				}
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert(JsonElement e, bool legacy)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				IDictionary map = legacy ? (IDictionary)new Hashtable() : new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) map[p.Name] = Convert(p.Value, legacy);
				return map;
			case JsonValueKind.Array:
				IList list = legacy ? (IList)new ArrayList() : new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item, legacy));
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				if (e.TryGetInt64(out l)) return l;
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
