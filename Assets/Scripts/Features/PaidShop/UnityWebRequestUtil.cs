using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

/// <summary>
/// Builds the requests of the shop web APIs. Calls made with a token type carry the access token
/// of that type the server handed out earlier (SetToken); with none kept they go without one and
/// the server answers them with INVALID_TOKEN.
/// </summary>
public static class UnityWebRequestUtil
{
	private const string TOKEN_HEADER = "X-Access-Token";

	private static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

	public static void SetToken(string tokenType, string token)
	{
		tokens[tokenType] = token;
	}

	public static UnityWebRequest BuildUnityWebRequest(string url, string method)
	{
		return new UnityWebRequest(url, method, new DownloadHandlerBuffer(), null);
	}

	public static UnityWebRequest BuildUnityGetRequestAuth(string url, string tokenType)
	{
		var request = BuildUnityWebRequest(url, UnityWebRequest.kHttpVerbGET);
		SetTokenHeader(request, tokenType);
		return request;
	}

	public static UnityWebRequest BuildUnityPostRequestAuth(string url, string json, string tokenType)
	{
		var request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(json)));
		request.SetRequestHeader("Content-Type", "application/json");
		SetTokenHeader(request, tokenType);
		return request;
	}

	private static void SetTokenHeader(UnityWebRequest request, string tokenType)
	{
		string token;
		if (tokens.TryGetValue(tokenType, out token))
		{
			request.SetRequestHeader(TOKEN_HEADER, token);
		}
	}
}
