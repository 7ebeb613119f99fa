/// <summary>
/// The proxy site a world is reached through (ServerInfo.proxyWebSiteCode, sent in the AuthRequest).
/// A world reached directly has none.
/// </summary>
public enum ProxyWebSiteCode
{
	none = 0,
	tencent = 1,
}
