/// <summary>
/// Names of the constants (ConstData rows) the guild room reads by name.
/// </summary>
public static class ConstName
{
	/// <summary>Item id of the stone the mining plots yield.</summary>
	public const string GUILD_ROOM_MATERIAL_STONE_ITEM_ID = "GUILD_ROOM_MATERIAL_STONE_ITEM_ID";
	/// <summary>Item id of the wood the felling plots yield.</summary>
	public const string GUILD_ROOM_MATERIAL_WOOD_ITEM_ID = "GUILD_ROOM_MATERIAL_WOOD_ITEM_ID";
}
