// Stands in for MonobitEngine's JSON helpers as the game calls them: MonobitJSONObject (parsed JSON text),
// MonobitJSONMapper (JSON to an object's public fields and properties, arrays to JSON text), with
// System.Text.Json.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MonobitEngine
{
	public class MonobitJSONObject
	{
		readonly string mJson;

		MonobitJSONObject(string json)
		{
			mJson = json;
		}

		/// <summary>The JSON value in text; null when text is not JSON.</summary>
		public static MonobitJSONObject parse(string text)
		{
			if (string.IsNullOrEmpty(text)) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text))
				{
					return new MonobitJSONObject(doc.RootElement.GetRawText());
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		internal static MonobitJSONObject FromValue(object value)
		{
			return new MonobitJSONObject(JsonSerializer.Serialize(value));
		}

		public string ToJson()
		{
			return mJson;
		}

		public override string ToString()
		{
			return mJson;
		}
	}

	public static class MonobitJSONMapper
	{
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			NumberHandling = JsonNumberHandling.AllowReadingFromString,
		};

		public static MonobitJSONObject toJSONObject(string text)
		{
			return MonobitJSONObject.parse(text);
		}

		public static MonobitJSONObject toJSONArray<T>(T[] array)
		{
			return MonobitJSONObject.FromValue(array);
		}

		/// <summary>A T filled from the JSON's same-named fields; default when there is no JSON.</summary>
		public static T toObject<T>(MonobitJSONObject json)
		{
			if (json == null) return default(T);
			return JsonSerializer.Deserialize<T>(json.ToJson(), Options);
		}
	}
}
