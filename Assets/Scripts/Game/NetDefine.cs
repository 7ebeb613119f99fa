/// <summary>
/// Network definitions shared by requests.
/// </summary>
public static class NetDefine
{
	/// <summary>Which server a check is made against (sent as an int, e.g. the come-back check).</summary>
	public enum SERVER_API_TYPE
	{
		WX = 0,
		WS = 1,
	}
}
