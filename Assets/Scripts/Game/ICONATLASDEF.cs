/// <summary>Sprite names of the mini map icon atlas.</summary>
public static class ICONATLASDEF
{
	/// <summary>
	/// Each value is the sprite's exact name in the atlas and matches the constant's own name.
	/// Renaming a constant is harmless, but changing a string breaks the sprite lookup unless the
	/// atlas sprite is renamed to match.
	/// </summary>
	public const string MapNPC_BOSSICON = "MapNPC_BOSSICON";
	public const string MapNPC_BOSSICON_SECOND = "MapNPC_BOSSICON_SECOND";
	public const string MapNPC_FLAG_BLUE = "MapNPC_FLAG_BLUE";
	public const string MapNPC_FLAG_GREEN = "MapNPC_FLAG_GREEN";
	public const string MapNPC_FLAG_RED = "MapNPC_FLAG_RED";
	public const string MapNPC_FRIEND = "MapNPC_FRIEND";
	public const string MapNPC_FRIEND_GUILD = "MapNPC_FRIEND_GUILD";
	public const string MapNPC_MAGICSTATION = "MapNPC_MAGICSTATION";
	public const string MapNPC_MYPOSITION = "MapNPC_MYPOSITION";
	public const string MapNPC_NORMAL = "MapNPC_NORMAL";
	public const string MapNPC_NORMALICON = "MapNPC_NORMALICON";
	public const string MapNPC_OPCICON = "MapNPC_OPCICON";
	public const string MapNPC_PARTYICON = "MapNPC_PARTYICON";
	public const string MapNPC_PORTAL = "MapNPC_PORTAL";
	public const string MapNPC_PVP = "MapNPC_PVP";
	public const string MapNPC_SUMMON = "MapNPC_SUMMON";
	/// <summary>
	/// Unlike the other entries, this name has no "MapNPC_" prefix, so it names a different sprite
	/// from MapNPC_MYPOSITION.
	/// </summary>
	public const string MinimapPlayerPosition = "MinimapPlayerPosition";
}
