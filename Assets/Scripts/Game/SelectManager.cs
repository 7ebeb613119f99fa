/// <summary>
/// How items of a type are picked for a sale or move (the ratio param1 / param3 of the type's
/// const data).
/// </summary>
public static class SelectManager
{
	/// <summary>Items of the type are one stack: picked by item number and count, not by unique id.</summary>
	public const int SELECT_MONO = 1;
}
