/// <summary>Text pieces the windows build their messages from.</summary>
public static class ConstParam
{
	/// <summary>A blank line between two paragraphs.</summary>
	public const string LINEFEED_DOUBLE = "\n\n";
}
