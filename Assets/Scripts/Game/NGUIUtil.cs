/// <summary>
/// Text pieces for NGUI labels.
/// </summary>
public static class NGUIUtil
{
	/// <summary>Put before a label's text to leave room for a tag sprite drawn over its start.</summary>
	public const string NGUI_SPRITE_LABEL = "    ";
}
