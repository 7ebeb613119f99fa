/// <summary>
/// GameObject names of the common window parts that OnChildClick tells apart by name.
/// </summary>
public static class UiComponentDefine
{
	/// <summary>The decide (OK) button.</summary>
	public const string Decide = "Decide";
}
