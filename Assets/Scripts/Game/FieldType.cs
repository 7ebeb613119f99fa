/// <summary>
/// Kinds of field (FieldElement.field_type, an int in the field master): town 0, normal map 1,
/// dungeon 2 as the field data numbers them; the others are the special fields the code tests for.
/// </summary>
public static class FieldType
{
	public const int TOWN = 0;
	/// <summary>The home town players return to.</summary>
	public const int Home = TOWN;
	public const int NORMAL = 1;
	public const int Map = NORMAL;
	public const int InstanceDungeon = 2;
	public const int PublicSpace = 3;
	public const int LOBBY = 4;
	public const int MyRoom = 5;
	public const int VS_FIELD = 6;
	public const int PVP = 7;
	public const int PVP_SHIP = 8;
	public const int PVPROOM = 9;
	public const int reaping_eastbay = 10;
	public const int track_and_field = 11;
}
