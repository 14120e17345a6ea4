// Stand-in for Facebook.MiniJSON.Json, the JSON helper that ships with the Facebook SDK for Unity.
// Deserialize gives what the game's callers cast to: Dictionary<string, object> for objects, List<object> for arrays,
// long for whole numbers, double for other numbers, string, bool and null; text that is no JSON gives null.
// Serialize writes those back as JSON text. Both run on System.Text.Json.

using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		private static readonly JsonSerializerOptions s_optionsIndented = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };

		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}

			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return toObject(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj, s_options);
		}

		// the same, one value a line (for files people read)
		internal static string SerializeIndented(object obj)
		{
			return JsonSerializer.Serialize(obj, s_optionsIndented);
		}

		private static object toObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						dict[property.Name] = toObject(property.Value);
					}
					return dict;

				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(toObject(item));
					}
					return list;

				case JsonValueKind.String:
					return element.GetString();

				case JsonValueKind.Number:
					long lValue;
					// Unlike MiniJSON, which reads a number without a dot as long and gives 0 when
					// that fails, this returns a double for a whole number too big for long or one
					// written with an exponent.
					if (element.TryGetInt64(out lValue))
					{
						return lValue;
					}
					return element.GetDouble();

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
