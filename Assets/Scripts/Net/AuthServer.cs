using System;
using System.Collections;
using System.IO;

/// <summary>
/// One auth attempt against one game server host: socket() opens the connection, Exec() sends the
/// account's AuthRequest and waits for the AuthResponse. apiResult is SUCCESS when a reply came,
/// INVALID_RESPONSE when none did (no connection, timeout, closed or refused); error holds why.
/// </summary>
public class AuthServer
{
	/// <summary>
	/// Seconds Exec waits for the reply unless told otherwise.
	/// </summary>
	private const float defaultTimeout = 10f;

	public TcpSocketWrapper sock;
	public ServerApiResult apiResult = ServerApiResult.INVALID_RESPONSE;
	public float eachTimeout = defaultTimeout;
	public string trackingServerName;
	public AuthResponse responsePacket;
	public Exception error;
	/// <summary>The auth request of an attempt made without a connection (for the record).</summary>
	public unifonic.frontend.message.auth.AuthRequest request;

	/// <summary>The header of a request to the auth front end: this client's version.</summary>
	public static unifonic.frontend.message.auth.RequestHeader header_dat()
	{
		unifonic.frontend.message.auth.RequestHeader header = new unifonic.frontend.message.auth.RequestHeader();
		header.app_version = UnityEngine.Application.version;
		return header;
	}

	/// <summary>
	/// Connects to the host; dst gets the attempt, or null when the host cannot be reached.
	/// </summary>
	public static void socket(HostAndPort host, Action<AuthServer> dst)
	{
		TcpSocketWrapper sock = new TcpSocketWrapper();
		if (!sock.setupSocket(host.host, host.port))
		{
			dst(null);
			return;
		}
		AuthServer attempt = new AuthServer();
		attempt.sock = sock;
		dst(attempt);
	}

	public IEnumerator Exec()
	{
		if (sock == null)
		{
			error = new IOException("not connected");
			yield break;
		}
		// The account's token is the sign-in service's, which names the account to the game server (as connectServer sends it).
		NetManager.inst.accinfo.token = AccountInfo.default_garnorex_token;
		AuthRequest request = new AuthRequest(NetManager.inst.accinfo, ServerInfo.currentServerInfo.proxyWebSiteCode);
		yield return sock.exchangePaketTask<AuthResponse>((response, e) =>
		{
			responsePacket = response;
			error = e;
		}, request, eachTimeout);
		apiResult = responsePacket != null ? ServerApiResult.SUCCESS : ServerApiResult.INVALID_RESPONSE;
		if (responsePacket == null)
		{
			sock.closeSocket();
		}
	}

	/// <summary>
	/// The reply body as T (null when it is not one).
	/// </summary>
	public T body_get<T>() where T : class
	{
		return responsePacket as T;
	}
}
