/// <summary>Colours (hex RGB, for rich-text colour tags) of the upgrade result texts.</summary>
public static class ColorCode
{
	/// <summary>A value that rose.</summary>
	public const string DIFFER = "00ff00";
}
