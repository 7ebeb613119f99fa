using System;
using System.Collections;

/// <summary>
/// Whether the account token of the old offline sign-in holds: an error code of the sign-in
/// (E_NOERR, or one of the expiry codes that a token refresh mends) and that refresh.
/// </summary>
public class ServerToken
{
	public const int E_NOERR = 0;
	public const int E_EXPIRED_SESSION = 1;
	public const int E_LOGINEXPIRED = 2;
	/// <summary>The server could not be reached or turned the account down.</summary>
	public const int E_REJECTED = 3;

	public int errCode;

	/// <summary>
	/// The refresh of the token: started with a callback, it asks the auth service for a new token,
	/// keeps it as the account's and gives the callback E_NOERR, or this error code when it failed.
	/// </summary>
	public Func<Action<int>, IEnumerator> RefreshTokenAndApikey()
	{
		return done => Refresh(done);
	}

	private IEnumerator Refresh(Action<int> done)
	{
		bool refreshed = false;
		yield return Avabel.Context.AlvotoAuthService.RefreshToken(res => refreshed = res);
		if (refreshed)
		{
			AccountInfo.default_garnorex_token = Avabel.Context.AlvotoAuthService.garnorexToken;
		}
		done(refreshed ? E_NOERR : errCode);
	}
}

/// <summary>The answer of the old offline sign-in (NetAuthManager.CompleteAuth).</summary>
public class NetAuthResponse : ResponsePacket
{
	public ServerToken token = new ServerToken();
	/// <summary>The channel the account was signed in on.</summary>
	public int ChannelId;
	/// <summary>The common error the sign-in ended with (SetCommonError), 0 when none.</summary>
	public int commonError;

	public void SetCommonError(int code)
	{
		commonError = code;
	}
}

/// <summary>
/// Signs an account in for the old offline path: a connection of its own to the server at the
/// account's address, which the packet buffer (NetManager.netPacketBuffer) then sends its units on.
/// </summary>
public class NetAuthManager
{
	private const float AUTH_TIMEOUT = 15f;

	public static readonly NetAuthManager inst = new NetAuthManager();

	/// <summary>The connection signed in last, null when none is open.</summary>
	public TcpSocketWrapper socket { get; private set; }

	/// <summary>
	/// Signs accountToken in at address (host, then port; the game server port when none is given)
	/// and hands the answer to dst.
	/// </summary>
	public IEnumerator CompleteAuth(string[] address, string accountToken, Action<NetAuthResponse> dst)
	{
		if (socket != null)
		{
			socket.closeSocket();
			socket = null;
		}
		NetAuthResponse answer = new NetAuthResponse();
		answer.token.errCode = ServerToken.E_REJECTED;
		int port;
		if (address.Length < 2 || !int.TryParse(address[1], out port))
		{
			port = GameConstants.ServerPort;
		}
		TcpSocketWrapper connection = new TcpSocketWrapper();
		if (address.Length > 0 && connection.setupSocket(address[0], port))
		{
			AccountInfo account = new AccountInfo();
			account.account_token = accountToken;
			account.token = accountToken;
			AuthResponse auth = null;
			yield return connection.exchangePaketTask<AuthResponse>((response, error) => auth = response, new AuthRequest(account, ServerInfo.currentServerInfo.proxyWebSiteCode), AUTH_TIMEOUT);
			if (auth != null && (auth.inResult == DeserializeError.none || auth.inResult == DeserializeError.miss))
			{
				answer.token.errCode = auth.inResult == DeserializeError.none ? ServerToken.E_NOERR : ServerToken.E_EXPIRED_SESSION;
				answer.ChannelId = NetManager.inst.channelFieldNo;
				socket = connection;
			}
			else
			{
				connection.closeSocket();
			}
		}
		dst(answer);
	}
}

/// <summary>
/// The cipher key of the old offline path's replies: a fresh key is made for each unit before it is
/// queued.
/// </summary>
public static class NetKeyFilter
{
	public static byte[] key { get; private set; }

	public static void DecipherKeyGeneration()
	{
		byte[] fresh = new byte[16];
		System.Security.Cryptography.RandomNumberGenerator.Fill(fresh);
		key = fresh;
	}
}
