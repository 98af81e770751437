// Stands in for the JSON utility shipped with the Noah SDK: objects decode to Hashtable, arrays to
// ArrayList (parsing via MiniJSON's stand-in, i.e. System.Text.Json).
namespace NoahUnity
{
	public static class NewJSON
	{
		// Returns null when the text is not JSON.
		public static object JsonDecode(string json)
		{
			return MiniJSON.Json.Parse(json, true);
		}
	}
}
