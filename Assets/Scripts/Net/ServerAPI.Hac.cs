using System.Collections;
using UnityEngine;

namespace nn.hac
{
	/// <summary>
	/// Sends requests that want no reply (the log events): a request is built once and sent on
	/// the game connection, when there is one, the frame after it is handed over.
	/// </summary>
	public class ServerAPI
	{
		private static readonly ServerAPI instance = new ServerAPI();

		public static ServerAPI inst
		{
			get { return instance; }
		}

		/// <summary>A request ready to go out.</summary>
		public class Request
		{
			public readonly WsWebAPI.RequestPacket packet;

			public Request(WsWebAPI.RequestPacket packet)
			{
				this.packet = packet;
			}
		}

		public Request createRequest(WsWebAPI.RequestPacket packet)
		{
			return new Request(packet);
		}

		/// <summary>Sends the request; the coroutine ends once it has gone out.</summary>
		public Coroutine sendRequest(Request request)
		{
			return CoroutineHolder.inst.StartCoroutine(Send(request));
		}

		private static IEnumerator Send(Request request)
		{
			yield return null;
			if (NetManager.inst != null && NetManager.inst.IsConnected())
			{
				NetManager.inst.NonblockPacket(request.packet.packet);
			}
		}
	}
}
