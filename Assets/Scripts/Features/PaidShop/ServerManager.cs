/// <summary>Addresses of the web servers.</summary>
public class ServerManager
{
	private static ServerManager instance;

	public static ServerManager inst
	{
		get
		{
			if (instance == null)
			{
				instance = new ServerManager();
			}
			return instance;
		}
	}

	/// <summary>Base URL of the gacha web (the web API host).</summary>
	public string Web_urlGC
	{
		get { return "http://" + GameConstants.WebAPIHttpHost; }
	}
}

namespace nw
{
	public static class UrlManager
	{
		/// <summary>Paths of the gacha web under ServerManager.Web_urlGC.</summary>
		public static class WEBURL
		{
			public const string GET_GACHA_WEB_STATUS_DATA = "/payment/api/v1/gacha/status";
			public const string GET_GACHA_AUTH_DATA = "/payment/api/v1/gacha/auth";
			public const string GET_GACHA_INFO_DATA = "/payment/api/v1/gacha/info";
		}
	}
}
