/// <summary>Names of the common UI parts: the count buttons and the filter background sprite.</summary>
public static class CommonUIManager
{
	public const string UP_BUTTON_NAME = "UpButton";
	public const string DOWN_BUTTON_NAME = "DownButton";
	/// <summary>Sprite behind the "more" filter.</summary>
	public const string FILTER_MORE_BACKGROUND_NAME = "filter_more_bg";
}
