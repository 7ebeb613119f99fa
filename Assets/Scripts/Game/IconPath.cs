/// <summary>
/// Prefixes of the sprite names of icons in the UI atlases.
/// </summary>
public static class IconPath
{
	/// <summary>Prefix of the UI sprites (a sprite name is this plus "_" and the sprite's own name).</summary>
	public const string UI = "ui";
}
