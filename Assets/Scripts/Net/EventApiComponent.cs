using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the network prefab components under Prefab/Network: Send exchanges one request with the
/// server and hands the reply to APIResponse&lt;TRes&gt;.complete_callback, then the spawned object
/// is destroyed.
/// </summary>
public abstract class EventApiComponent<TReq, TRes> : MonoBehaviour
	where TReq : RequestPacket, new()
	where TRes : ResponsePacket
{
	public void Send()
	{
		Send(new TReq());
	}

	public void Send(TReq request)
	{
		StartCoroutine(Exchange(request));
	}

	private IEnumerator Exchange(TReq request)
	{
		yield return NetManager.inst.ExchangePacket<TRes>(res =>
		{
			System.Action<TRes> callback = APIResponse<TRes>.complete_callback;
			if (callback != null)
			{
				callback(res);
			}
		}, request);
		Destroy(gameObject);
	}
}
