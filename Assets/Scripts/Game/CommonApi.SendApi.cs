using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CommonApi : CommonUtil
{
	/// <summary>
	/// Posts one web API call (api is the path under the web API host, e.g. "opvpApp.api"): the common
	/// request parameters, then each field as "&amp;key=value" with the value URL-escaped. onText gets the
	/// reply body; it is not called when the request fails.
	/// </summary>
	public void SendApi(string api, Dictionary<string, string> fields, System.Action<string> onText)
	{
		string postParam = WWWUtil.GetWebAPIRequestParamBase();
		foreach (KeyValuePair<string, string> field in fields)
		{
			postParam = postParam + "&" + field.Key + "=" + WWW.EscapeURL(field.Value);
		}
		StartCoroutine(SendApiTask("/" + api, postParam, onText));
	}

	private static IEnumerator SendApiTask(string uri, string postParam, System.Action<string> onText)
	{
		NetManager manager = NetManager.inst ?? FindUnityComponent<NetManager>();
		string wwwText = null;
		string wwwError = null;
		yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
		{
			wwwText = text;
			wwwError = error;
		}, GameConstants.WebAPIHttpHost, uri, postParam, manager);

		if (wwwText == null || wwwError != null)
		{
			Debug.LogWarning("SendApi " + uri + ": " + wwwError);
			yield break;
		}
		if (onText != null)
		{
			onText(wwwText);
		}
	}
}
