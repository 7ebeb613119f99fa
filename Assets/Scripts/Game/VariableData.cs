/// <summary>
/// Kinds of the guild room's gathering fields, as the gathering clients' status managers number
/// them (GuildRoomMining.GuildRoomFarmKind).
/// </summary>
public static class VariableData
{
	public enum GuildRoomFieldType
	{
		/// <summary>The fishing pond.</summary>
		FISHING = GuildRoomMining.GuildRoomFarmKind.Hatchery,
	}
}
