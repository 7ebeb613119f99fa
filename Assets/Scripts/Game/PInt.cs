using System.Globalization;

/// <summary>
/// Reads whole numbers from the text of command replies.
/// </summary>
public static class PInt
{
	/// <summary>The number the text holds (invariant culture); throws when it holds none.</summary>
	public static int Parse(string text)
	{
		return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
	}
}
