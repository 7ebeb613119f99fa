namespace GuildRoomMining
{
	/// <summary>
	/// The kind of a guild room farm plot (the status manager's kind): the felling client sets 3, the
	/// mining client 4. Hatchery is the fishing pond, which must match
	/// VariableData.GuildRoomFieldType.FISHING.
	/// </summary>
	public enum GuildRoomFarmKind
	{
		Felling = 3,
		Mining = 4,
		Hatchery = 5,
	}
}
