/// <summary>UI root and prefab of the party join check window (the one listing the party's members).</summary>
public static class HelgaUI
{
	/// <summary>Name of the UI root the window goes under.</summary>
	public const string desire_name = GameConstants.UI_ROOT_PATH;
	public const string party_join_check_with_member = "Party/PartyJoinCheckWithMemberWindow";
}
