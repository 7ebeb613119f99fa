using Newtonsoft.Json;

/// <summary>
/// Replies of the shop web APIs: a JSON object with a result_code and the fields of the reply
/// type.
/// </summary>
public static class WEBAPI
{
	public enum ResultCode
	{
		SUCCESS = 0,
		ERROR = 1,
		CLIENT_VERSION_CHECK_ERROR = 2,
		INVALID_TOKEN = 3,
		ILLEGAL_STATUS = 4,
		PARSE_ERROR = 5,
		GACHA_MISS = 6,
		REWARD_DRAW_CIRCLE_OVER = 7,
		CONTIRIBUTION_MISS = 8,
	}

	/// <summary>Base of every reply.</summary>
	public class Response
	{
		public ResultCode result_code = ResultCode.SUCCESS;
	}

	/// <summary>
	/// Reads a reply. Text that is not a reply of type T gives PARSE_ERROR. Without
	/// enableAuthError a rejected token counts as a plain ERROR.
	/// </summary>
	public static T ParseData<T>(string text, bool enableAuthError = false) where T : Response, new()
	{
		T data = null;
		try
		{
			data = JsonConvert.DeserializeObject<T>(text);
		}
		catch (JsonException)
		{
		}
		if (data == null)
		{
			data = new T();
			data.result_code = ResultCode.PARSE_ERROR;
		}
		if (!enableAuthError && data.result_code == ResultCode.INVALID_TOKEN)
		{
			data.result_code = ResultCode.ERROR;
		}
		return data;
	}
}

/// <summary>Access check of the gacha web: revision of its data.</summary>
public class GachaState : WEBAPI.Response
{
	public string rfc_revision;
}

/// <summary>Account the gacha web has signed in.</summary>
public class GachaAuth : WEBAPI.Response
{
	public string authed;
}

/// <summary>Revision of the gacha pictures.</summary>
public class GachaImageRevisionData : WEBAPI.Response
{
	public string image_revision;
}
