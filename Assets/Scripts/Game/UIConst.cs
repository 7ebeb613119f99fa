/// <summary>
/// The paged message window's prefab and the tags of its message text: a page break, an empty
/// page, and tags that give a page its speaker, image or sound. A tag is its head, its value and
/// END_OF_TAG; the window drops the first and last character of a tag to get the value, so the
/// image and sound heads are one character, and the speaker's value begins with PAGE_NAME_OLD.
/// </summary>
public static class UIConst
{
	public const string MESSAGE_UI_PATH = ResourcePath.uiPrefabPath + "Common/PagedMessageWindow";

	public static class HTMLTag
	{
		/// <summary>Ends a page.</summary>
		public const string NEW_LINE = "<br>";
		/// <summary>A line break inside a text (a speaker name shows it as a space).</summary>
		public const string NEW_LINE2 = "\n";
		/// <summary>Marks a page shown without text.</summary>
		public const string PAGE_EMPTY = "<empty>";
		public const string PAGE_NAME = "[name:";
		public const string PAGE_NAME_OLD = "name:";
		public const string PAGE_IMAGE = "{";
		public const string PAGE_SOUND_SE = "(";
		public const string END_OF_TAG = "]";
	}
}
