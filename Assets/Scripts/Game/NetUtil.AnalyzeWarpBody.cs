/// <summary>
/// Network helpers. AnalyzeWarpBody takes an obfuscated text (as PluginReceiver names its object with):
/// nothing is decoded here; the text is given back as it is, so distinct texts stay distinct.
/// </summary>
public static partial class NetUtil
{
	public static string AnalyzeWarpBody(string body)
	{
		return body;
	}
}
