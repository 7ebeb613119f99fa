using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NetManager members the CommonApi / CommonUtil parts call that no part of NetManager declares.
/// </summary>
public partial class NetManager : MonoBehaviour
{
	/// <summary>
	/// Where the game connection stands (CommonApi.CoroutineReadyTcp resets it before each host).
	/// </summary>
	public enum ConnectionState
	{
		NotConnected,
		Connecting,
		Connected,
	}

	private ConnectionState connectionState = ConnectionState.NotConnected;

	/// <summary>The parameters of a web API call, by name.</summary>
	public class GetParam : Dictionary<string, string>
	{
	}

	/// <summary>Player number of the character being played (0 before one is in the field).</summary>
	public int playerId
	{
		get { return PlayerController.inst != null && PlayerController.inst.fieldPlayer != null ? PlayerController.inst.fieldPlayer.playerNo : 0; }
	}

	/// <summary>Last player name / icon the user request returned (kept beside CacheData).</summary>
	public string TMP_lastUserName { get; set; }
	public int TMP_iconId { get; set; }

	/// <summary>
	/// Requests sent on the game connection whose reply has not come yet.
	/// </summary>
	public int NumPacketQueue
	{
		get { return socketWapper != null ? socketWapper.WaitingCount : 0; }
	}

	/// <summary>
	/// Server requests still being answered; the server mapping is refreshed once none is left.
	/// </summary>
	public int PopServerRequestCount
	{
		get { return NumPacketQueue; }
	}

	public ConnectionState GetConnectionState()
	{
		return connectionState;
	}

	public void SetConnectionState(ConnectionState state)
	{
		connectionState = state;
	}

	public bool IsConnected()
	{
		return socketWapper != null && socketWapper.IsConnected;
	}

	/// <summary>
	/// Takes the server group of the host now connected to as the current world's.
	/// </summary>
	public void UpdateServerTypeFromHost()
	{
		ServerInfo current = ServerInfo.currentServerInfo;
		if (current == null)
		{
			return;
		}
		ServerMappingInfo mapped = current.serverMappingInfoList.Find(info => info.connect_url == hostAndPort.host && info.connection_port == hostAndPort.port);
		if (mapped != null)
		{
			current.serverGroupNo = mapped.serverGroupNo;
		}
	}

	/// <summary>
	/// Runs the paged garage fetch on the NetManager, so it outlives the window that asked.
	/// </summary>
	public Coroutine ListupGarageStart(IEnumerator pagedTask)
	{
		return StartCoroutine(pagedTask);
	}

	/// <summary>
	/// Hands every packet received from now on to dst.
	/// </summary>
	public object SubscribePacket(PacketRecieveHandler dst)
	{
		packetRecieveEvent += dst;
		return null;
	}

	/// <summary>
	/// Hands received packets of type T to dst. With a match, only the first packet that passes
	/// it is handed on and the subscription ends there; a timeOut above 0 ends it after that many
	/// seconds in any case.
	/// </summary>
	public object SubscribePacket<T>(Action<T> dst, Predicate<T> match = null, float timeOut = 0f) where T : ResponsePacket
	{
		PacketRecieveHandler handler = null;
		handler = delegate(PacketType paketType, ResponsePacket packet)
		{
			T typed = packet as T;
			if (typed == null || (match != null && !match(typed)))
			{
				return;
			}
			if (match != null)
			{
				packetRecieveEvent -= handler;
			}
			dst(typed);
		};
		packetRecieveEvent += handler;
		if (timeOut > 0f)
		{
			StartCoroutine(UnsubscribeAfter(handler, timeOut));
		}
		return null;
	}

	private IEnumerator UnsubscribeAfter(PacketRecieveHandler handler, float timeOut)
	{
		yield return new WaitForSeconds(timeOut);
		packetRecieveEvent -= handler;
	}

	/// <summary>
	/// Sends the request without waiting for its reply (a subscription picks the reply up).
	/// </summary>
	public object NonblockPacket(RequestPacket request)
	{
		if (socketWapper != null && socketWapper.IsConnected)
		{
			request.Send(socketWapper, true);
		}
		return null;
	}

	/// <summary>
	/// ExchangePacket with a timeout, a retry count and a limit on the wait per retry; with
	/// connectTo the exchange runs on a connection of its own to that host instead of the game
	/// connection (dst gets null when that host cannot be reached or does not answer).
	/// </summary>
	public Coroutine ExchangePacket<T>(Action<T> dst, RequestPacket requestPaket, float timeOut, int retryCount, int retryWaitLimit, HostAndPort? connectTo) where T : ResponsePacket
	{
		if (connectTo == null)
		{
			return StartCoroutine(ExchangePacketInternal(dst, requestPaket, timeOut, retryCount));
		}
		return StartCoroutine(ExchangePacketOnHost(dst, requestPaket, timeOut, retryCount, connectTo.Value));
	}

	/// <summary>
	/// ExchangePacket that, with withDialog, shows the connection dialog while the reply is
	/// late and when the exchange fails (ExchangePacketWithDialog).
	/// </summary>
	public Coroutine ExchangePacket<T>(Action<T> dst, RequestPacket requestPaket, bool withDialog) where T : ResponsePacket
	{
		if (withDialog)
		{
			return ExchangePacketWithDialog<T>(dst, delegate { }, requestPaket);
		}
		return ExchangePacket<T>(dst, requestPaket);
	}

	/// <summary>
	/// Sends the request and hands dst the first reply T that match accepts (ExchangePacketWithTrap).
	/// </summary>
	public Coroutine ExchangePacket<T>(Action<T> dst, RequestPacket requestPaket, Predicate<T> match) where T : ResponsePacket
	{
		return ExchangePacketWithTrap<T>(dst, requestPaket, match);
	}

	/// <summary>
	/// Sends nothing: waits for the next packet T the server sends of itself.
	/// </summary>
	public Coroutine ExchangePacket<T>() where T : ResponsePacket
	{
		return ExchangePacket<T>((Action<T>)null);
	}

	/// <summary>
	/// Sends nothing: waits for the next packet T the server sends of itself and hands it to dst.
	/// </summary>
	public Coroutine ExchangePacket<T>(Action<T> dst) where T : ResponsePacket
	{
		return StartCoroutine(WaitForPacket(dst));
	}

	private IEnumerator WaitForPacket<T>(Action<T> dst) where T : ResponsePacket
	{
		T received = null;
		PacketRecieveHandler handler = delegate(PacketType paketType, ResponsePacket packet)
		{
			if (received == null && packet is T)
			{
				received = (T)packet;
			}
		};
		packetRecieveEvent += handler;
		while (received == null)
		{
			yield return null;
		}
		packetRecieveEvent -= handler;
		if (dst != null)
		{
			dst(received);
		}
	}

	private IEnumerator ExchangePacketOnHost<T>(Action<T> dst, RequestPacket requestPaket, float timeOut, int retryCount, HostAndPort host) where T : ResponsePacket
	{
		TcpSocketWrapper socket = new TcpSocketWrapper();
		if (!socket.setupSocket(host.host, host.port))
		{
			dst(null);
			yield break;
		}
		T reply = null;
		for (int attempt = 0; attempt <= retryCount && reply == null; attempt++)
		{
			yield return socket.exchangePaketTask<T>((response, e) => reply = response, requestPaket, timeOut);
		}
		socket.closeSocket();
		dst(reply);
	}

	/// <summary>
	/// Moves to another channel of the world: the connection is closed and the player logs in
	/// again on the channel.
	/// </summary>
	public Coroutine ChannelChange(int channelNo)
	{
		return StartCoroutine(Login(channelNo));
	}

	/// <summary>
	/// Seconds since the game started, the clock skill cool times are kept on.
	/// </summary>
	public static float GetTimeStamp()
	{
		return Time.time;
	}

	/// <summary>
	/// A line for the server side log; the client keeps it in its own log.
	/// </summary>
	public void ServerLog(string message)
	{
		Debug.Log("[ServerLog] " + message);
	}

	/// <summary>
	/// A login to the auth servers, ready to run: Exec tries the hosts in turn until one answers,
	/// then calls done.
	/// </summary>
	public class AuthLoginCall
	{
		public int authServerVersion;
		public axias.acceptance.message.spec.LanguageCodeSpec language;
		public AccountInfo account;
		public HostAndPort[] hosts;
		/// <summary>The attempt that got an answer; null when none did.</summary>
		public AuthServer result;

		public Coroutine Exec(MonoBehaviour holder, Delegate done)
		{
			return holder.StartCoroutine(Run(done));
		}

		private IEnumerator Run(Delegate done)
		{
			foreach (HostAndPort host in hosts ?? new HostAndPort[0])
			{
				AuthServer attempt = null;
				AuthServer.socket(host, opened => attempt = opened);
				if (attempt == null)
				{
					continue;
				}
				inst.UpdateServerHost(host);
				yield return attempt.Exec();
				if (attempt.error == null)
				{
					result = attempt;
					break;
				}
			}
			if (done != null)
			{
				done.DynamicInvoke();
			}
		}
	}

	public AuthLoginCall AuthLogin(int authServerVersion, axias.acceptance.message.spec.LanguageCodeSpec language, AccountInfo account, HostAndPort[] hosts)
	{
		AuthLoginCall call = new AuthLoginCall();
		call.authServerVersion = authServerVersion;
		call.language = language;
		call.account = account;
		call.hosts = hosts;
		return call;
	}
}
