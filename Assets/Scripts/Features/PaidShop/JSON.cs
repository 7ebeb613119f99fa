using Newtonsoft.Json.Linq;

/// <summary>Reads JSON text into JSONNode trees.</summary>
public static class JSON
{
	public static JSONNode Parse(string text)
	{
		return new JSONNode(JToken.Parse(text));
	}
}

/// <summary>
/// A node of a JSON tree: children by key (null when missing; setting one replaces it) and the
/// text of a value.
/// </summary>
public class JSONNode
{
	private readonly JToken token;

	public JSONNode(JToken token)
	{
		this.token = token;
	}

	public JSONNode this[string key]
	{
		get
		{
			var obj = token as JObject;
			JToken child;
			if (obj == null || !obj.TryGetValue(key, out child) || child.Type == JTokenType.Null)
			{
				return null;
			}
			return new JSONNode(child);
		}
		set
		{
			var obj = token as JObject;
			if (obj != null)
			{
				obj[key] = value == null ? JValue.CreateNull() : value.token.DeepClone();
			}
		}
	}

	/// <summary>Text of a value node; the JSON text of an object or array.</summary>
	public string Value
	{
		get { return token is JValue ? (string)(JValue)token : token.ToString(); }
	}

	public override string ToString()
	{
		return token.ToString(Newtonsoft.Json.Formatting.None);
	}
}
