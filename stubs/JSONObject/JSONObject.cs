// Stands in for the JSONObject library: one JSON value (object, array, string, number, bool or null)
// parsed with System.Text.Json, with its fields, list, printing and flat string dictionary.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class JSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL,
	}

	public Type type = Type.NULL;
	/// <summary>Values of an array, or of an object's fields (in keys' order): JSONObjects.</summary>
	public ArrayList list;

	/// <summary>Field names of an object: strings.</summary>
	public ArrayList keys;
	public string str;
	public float n;
	public bool b;

	string mNumberText;

	public JSONObject()
	{
	}

	/// <summary>Parses text; text that is not JSON gives a null value.</summary>
	public JSONObject(string text)
	{
		if (string.IsNullOrEmpty(text)) return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				Read(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			type = Type.NULL;
		}
	}

	JSONObject(JsonElement e)
	{
		Read(e);
	}

	void Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new ArrayList();
				keys = new ArrayList();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					keys.Add(p.Name);
					list.Add(new JSONObject(p.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				mNumberText = e.GetRawText();
				n = (float)e.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = e.GetBoolean();
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	public JSONObject this[int index]
	{
		get { return (list != null && index >= 0 && index < list.Count) ? (JSONObject)list[index] : null; }
	}

	/// <summary>The field's value, or null when this is not an object or has no such field.</summary>
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT || keys == null) return null;
		int i = keys.IndexOf(name);
		return i >= 0 ? (JSONObject)list[i] : null;
	}

	/// <summary>The object's string, number and bool fields as text (other fields are left out).</summary>
	public Dictionary<string, string> ToDictionary()
	{
		if (type != Type.OBJECT) return null;
		Dictionary<string, string> result = new Dictionary<string, string>();
		for (int i = 0; i < list.Count; i++)
		{
			JSONObject val = (JSONObject)list[i];
			string key = (string)keys[i];
			switch (val.type)
			{
				case Type.STRING:
					result[key] = val.str;
					break;
				case Type.NUMBER:
					result[key] = val.NumberText();
					break;
				case Type.BOOL:
					result[key] = val.b ? "True" : "False";
					break;
			}
		}
		return result;
	}

	string NumberText()
	{
		return mNumberText ?? n.ToString(CultureInfo.InvariantCulture);
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		Print(sb);
		return sb.ToString();
	}

	void Print(StringBuilder sb)
	{
		switch (type)
		{
			case Type.OBJECT:
				sb.Append('{');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					sb.Append(JsonSerializer.Serialize((string)keys[i])).Append(':');
					((JSONObject)list[i]).Print(sb);
				}
				sb.Append('}');
				break;
			case Type.ARRAY:
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					((JSONObject)list[i]).Print(sb);
				}
				sb.Append(']');
				break;
			case Type.STRING:
				sb.Append(JsonSerializer.Serialize(str ?? ""));
				break;
			case Type.NUMBER:
				sb.Append(NumberText());
				break;
			case Type.BOOL:
				sb.Append(b ? "true" : "false");
				break;
			default:
				sb.Append("null");
				break;
		}
	}
}
