/// <summary>Parameter names shared by the web APIs.</summary>
public static class NDGConstants
{
	/// <summary>Player id parameter.</summary>
	public const string DOMAIN_PID = "pid";
}
