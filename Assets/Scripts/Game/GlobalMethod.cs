/// <summary>
/// Small helpers shared across the game.
/// </summary>
public static class GlobalMethod
{
	/// <summary>The texts joined in order.</summary>
	public static string AppendString(params string[] texts)
	{
		return string.Concat(texts);
	}
}
