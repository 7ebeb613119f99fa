/// <summary>
/// Text helpers.
/// </summary>
public static class StringUtils
{
	/// <summary>The values' texts joined in order (a key and the player number it belongs to, for instance).</summary>
	public static string GetAppendString(params object[] values)
	{
		return string.Concat(values);
	}
}
