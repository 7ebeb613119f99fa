using System;
using System.Collections;
using UnityEngine;

public partial class WWWUtil
{
	/// <summary>RequestTask's answer check: none, the answer is handed over as it came.</summary>
	public const int CHECK_NONE = 0;

	/// <summary>
	/// Posts postParam to a full http(s) URL, with HttpRequestTask's retries and timeout, and hands
	/// dst the text, error and status. A URL that is not http(s) gives dst an error and no text.
	/// check says how the answer is checked; CHECK_NONE is the only check.
	/// </summary>
	public static IEnumerator RequestTask(Action<string, string, string> dst, string url, string postParam, MonoBehaviour parent, int retryCnt, float timeoutTime, int check)
	{
		string[] hostPath = GetHostPathByFullPath(url);
		if (hostPath == null)
		{
			dst(null, "invalid url: " + url, null);
			yield break;
		}
		bool useHttps = url.StartsWith("https://");
		yield return parent.StartCoroutine(HttpRequestTask(dst, useHttps, hostPath[0], hostPath[1], postParam, null, retryCnt, timeoutTime));
	}
}
