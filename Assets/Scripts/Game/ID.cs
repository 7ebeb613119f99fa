/// <summary>
/// Names of the constants (ConstData rows) the graphics options read by name.
/// </summary>
public static class ID
{
	/// <summary>Shadow limits per shadow option (LOW, MIDDLE, HIGH), as numbers in text.</summary>
	public const string ShadowCount = "ShadowCount";
}
