/// <summary>
/// Base locations the web shop and notice screens build on: the web server's pages (on the
/// configured web API host) and the Resources folder of the UI prefabs.
/// </summary>
public static class CommonUrl
{
	/// <summary>Base URL of the web pages (cash shop, billing, facebook pages are below it).</summary>
	public static string HTML_URL
	{
		get { return GameConstants.ResourceServerUrl; }
	}

	/// <summary>Resources folder of the UI prefabs.</summary>
	public const string UI_URL = "UI/";

	/// <summary>The UI root such prefabs are created under.</summary>
	public const string UI_PREFAB = GameConstants.UI_ROOT_PATH;
}
