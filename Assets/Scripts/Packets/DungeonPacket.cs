/// <summary>
/// Dungeon requests of the server API tasks.
/// </summary>
public static class DungeonPacket
{
	/// <summary>The dungeons the player has cleared.</summary>
	public static RequestPacket DungeonClearListGet(ServerApiCallTask task)
	{
		return new DungeonClearListRequest();
	}

	/// <summary>
	/// The same list, asked for again whatever was read before; the server answers for every
	/// dungeon, the callers pick the ids they asked about.
	/// </summary>
	public static RequestPacket DungeonClearListGetForce(ServerApiCallTask task, int[] dungeon_id_s)
	{
		return new DungeonClearListRequest();
	}
}
