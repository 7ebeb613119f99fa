/// <summary>Names of scene objects the event scripts look up.</summary>
public static class EvnotixConst
{
	/// <summary>The player character's object.</summary>
	public const string PC_PATH = "Player";
}
