/// <summary>
/// Names of the game server's commands (GameCommandApi.RequestCommand / CallCommand), grouped by
/// the server module that handles them. The name is what is sent; the server looks the command
/// up by it.
/// </summary>
public static class GameCommand
{
	/// <summary>Move to a field entrance: field number, position x, y, z and angle.</summary>
	public const string MOVEMENT_FIELD = "MOVEMENT_FIELD";
	/// <summary>Move to a field by its number.</summary>
	public const string TeleportToMap = "TeleportToMap";

	public static class ServerCommon
	{
		public const string ChangeHome = "ServerCommon.ChangeHome";
		public const string GetHomeInfo = "ServerCommon.GetHomeInfo";
		public const string GetPrelifeBonus = "ServerCommon.GetPrelifeBonus";
		public const string GuildLevelUp = "ServerCommon.GuildLevelUp";
		public const string SetRecieveRadius = "ServerCommon.SetRecieveRadius";
	}

	public static class ClambakeCommon
	{
		public const string GetGuildPvpScore = "ClambakeCommon.GetGuildPvpScore";
		public const string GetPvpScore = "ClambakeCommon.GetPvpScore";
		public const string GetRoomTeamName = "ClambakeCommon.GetRoomTeamName";
	}

	public static class Beginner
	{
		public const string BeginnerJobChange = "Beginner.BeginnerJobChange";
		public const string BeginnerStatusReset = "Beginner.BeginnerStatusReset";
	}
}
