using System.Collections;
using UnityEngine.Networking;

/// <summary>
/// Runs a web request for a server API object (CommonApi.readServerAPIResult): Get sends it, when
/// not sent yet, and ends once it is done; the request then holds the reply.
/// </summary>
public class AsyncHttpAccess
{
	/// <summary>Whose request this is.</summary>
	public readonly object owner;

	public AsyncHttpAccess(object owner)
	{
		this.owner = owner;
	}

	public IEnumerator Get(UnityWebRequest webReq)
	{
		if (webReq == null)
		{
			yield break;
		}
		UnityWebRequestAsyncOperation operation = webReq.SendWebRequest();
		while (!webReq.isDone)
		{
			yield return operation;
		}
	}
}
