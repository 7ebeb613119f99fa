// Stands in for constant tables whose member names the obfuscator replaced (sprite names of the
// common atlas, object names of the lobby buttons). Nothing is decoded: each member's value is
// its own obfuscated name, so distinct members stay distinct.
public static class CommonAtlasName
{
	public const string _9tupl5h3dsaf = "_9tupl5h3dsaf";
	public const string _6qd4dfzfc44f = "_6qd4dfzfc44f";
}

public static class LobbyBtnName
{
	public const string _4h9993ccrvot = "_4h9993ccrvot";
}
