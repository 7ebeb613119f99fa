/// <summary>
/// Kinds of plot in the guild room farm (the farm_kind the farm controller keeps its plots and
/// NPCs under). Felling (Tree), mining (Mine) and fishing (Fish) are the numbers their own clients
/// use (GuildRoomMining.GuildRoomFarmKind); kinds 0 to 4 grow their plot count with the farm level.
/// </summary>
public enum Farm_Kind
{
	Farm = 1,
	Tree = GuildRoomMining.GuildRoomFarmKind.Felling,
	Mine = GuildRoomMining.GuildRoomFarmKind.Mining,
	Fish = GuildRoomMining.GuildRoomFarmKind.Hatchery,
}
