public sealed partial class LeagueUtil
{
	/// <summary>Name of the help book button in the league menu (LeagueMenuWindow's click switch).</summary>
	public const string HelpBookButtonName = "ButtonHelp";
}
