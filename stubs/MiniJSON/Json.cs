// Stands in for MiniJSON: JSON text to and from plain objects. Objects become Dictionary<string, object>,
// arrays List<object>, whole numbers long, other numbers double (parsed with System.Text.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>The value the JSON text holds, or null when it is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					// A number is a long whenever it fits one, else a double. So 1e5 gives the
					// double 100000 here, while MiniJSON picks long for any number without a '.',
					// where Int64.TryParse fails on 1e5 and yields 0.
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

		/// <summary>JSON text for dictionaries, lists, strings, numbers, bools and null (other values as their text).</summary>
		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object value)
		{
			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string s)
			{
				sb.Append(JsonSerializer.Serialize(s));
			}
			else if (value is bool bl)
			{
				sb.Append(bl ? "true" : "false");
			}
			else if (value is IDictionary dict)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dict)
				{
					if (!first) sb.Append(',');
					first = false;
					sb.Append(JsonSerializer.Serialize(entry.Key.ToString())).Append(':');
					Write(sb, entry.Value);
				}
				sb.Append('}');
			}
			else if (value is IList list)
			{
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					Write(sb, list[i]);
				}
				sb.Append(']');
			}
			else if (value is char c)
			{
				sb.Append(JsonSerializer.Serialize(c.ToString()));
			}
			else if (value is float f)
			{
				sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is double d)
			{
				sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
				|| value is long || value is ulong || value is decimal)
			{
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else
			{
				sb.Append(JsonSerializer.Serialize(value.ToString()));
			}
		}
	}
}
