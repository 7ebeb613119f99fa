namespace unifonic.frontend.message.auth
{
	/// <summary>What every request to the auth front end starts with: the client's version.</summary>
	public class RequestHeader
	{
		public string app_version;
	}

	/// <summary>The auth request of an attempt (AuthServer.request): the account's auth key.</summary>
	public class AuthRequest
	{
		public RequestHeader request_header;
		public string auth_key;
	}
}

namespace unifonic.activity.message.system
{
	/// <summary>The auth server the last notification named.</summary>
	public class AuthServerInfo
	{
		public long auth_server_version;
	}

	/// <summary>A notification body about the system, as an auth attempt may carry it.</summary>
	public class NotifyInfoResponseBody
	{
		public AuthServerInfo auth_server_info;
	}
}

namespace axias.acceptance.message.spec
{
	/// <summary>The language the client asks the auth server to answer in.</summary>
	public enum LanguageCodeSpec
	{
		Japanese = 0,
		English = 1,
	}
}
