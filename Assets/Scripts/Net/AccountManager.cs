using System;
using System.Collections;

/// <summary>
/// Calls made for an account outside the game (the Neo sign-in's offline path, CommonApi.OfflineConnectTask):
/// each opens a connection of its own to the current world's game server, signs the account in and
/// exchanges one request there.
/// </summary>
public static class AccountManager
{
	/// <summary>Seconds each step (sign-in, request) may take.</summary>
	private const float OFFLINE_TIMEOUT = 15f;

	/// <summary>
	/// Signs accinfo in on a connection of its own and sends request; dst gets the reply, or null
	/// when no host could be reached, the sign-in failed or no reply came.
	/// </summary>
	public static IEnumerator OfflineConnectTask(AccountInfo accinfo, RequestPacket request, Action<ResponsePacket> dst)
	{
		ServerInfo server = ServerInfo.currentServerInfo;
		foreach (HostAndPort host in NetworkUtil.get_hostS(server.ip, server.port))
		{
			TcpSocketWrapper socket = new TcpSocketWrapper();
			if (!socket.setupSocket(host.host, host.port))
			{
				continue;
			}
			AuthResponse auth = null;
			yield return socket.exchangePaketTask<AuthResponse>((response, error) => auth = response, new AuthRequest(accinfo, server.proxyWebSiteCode), OFFLINE_TIMEOUT);
			ResponsePacket reply = null;
			if (auth != null && auth.inResult == DeserializeError.none)
			{
				yield return socket.exchangePaketTask<ResponsePacket>((response, error) => reply = response, request, OFFLINE_TIMEOUT);
			}
			socket.closeSocket();
			dst(reply);
			yield break;
		}
		dst(null);
	}
}
