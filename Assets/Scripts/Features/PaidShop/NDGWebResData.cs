using Newtonsoft.Json.Linq;

/// <summary>
/// Reply of a shop web API: {"res": result code, "data": payload}. sRes.res holds the code the
/// caller turns into its own result enum.
/// </summary>
public class NDGWebResData<T>
{
	public class ServerResult
	{
		public int res;
	}

	public ServerResult sRes = new ServerResult();

	public T data;

	/// <summary>The "res" field of the reply.</summary>
	[Newtonsoft.Json.JsonProperty("res")]
	private int res
	{
		set { sRes.res = value; }
	}

	/// <summary>Reads a reply text; null when it is not a JSON object.</summary>
	public static NDGWebResData<T> Parse(string text)
	{
		JObject obj;
		try
		{
			obj = JObject.Parse(text);
		}
		catch (Newtonsoft.Json.JsonException)
		{
			return null;
		}
		var result = new NDGWebResData<T>();
		JToken token;
		if (obj.TryGetValue("res", out token) && token.Type == JTokenType.Integer)
		{
			result.sRes.res = (int)token;
		}
		if (obj.TryGetValue("data", out token) && token.Type != JTokenType.Null)
		{
			result.data = token.ToObject<T>();
		}
		return result;
	}
}
