public static partial class RoutineCampaignUtil
{
	/// <summary>
	/// What follows the campaign line in a description: the colour the line opened is closed and
	/// the description starts on a line of its own.
	/// </summary>
	public static string GetRoutineCampaignText()
	{
		return "[-]\n";
	}
}
