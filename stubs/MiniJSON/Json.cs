// Stand-in for MiniJSON (the `MiniJSON` namespace of the free MiniJSON script the options menu imports):
// MiniJSON.Json hands on to the same JSON code as Facebook.MiniJSON.Json.

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return Facebook.MiniJSON.Json.Deserialize(json);
		}

		public static string Serialize(object obj)
		{
			return Facebook.MiniJSON.Json.Serialize(obj);
		}
	}
}
