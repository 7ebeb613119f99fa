/// <summary>
/// The tokens the player is signed in with for the web contents: the contents token (from the
/// auth service), the proxy site the world is reached through, and that site's access token
/// (null until ServerAPI.GetTencentAccess has got one).
/// </summary>
public static class MyAuthData
{
	public static string garnorex_contents_token;
	public static string garnorex_contents_access_token;

	public static ProxyWebSiteCode currentProxyWebSite
	{
		get { return ServerInfo.currentServerInfo != null ? ServerInfo.currentServerInfo.proxyWebSiteCode : default(ProxyWebSiteCode); }
	}
}
