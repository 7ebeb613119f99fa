/// <summary>
/// GameObject names of window parts that OnChildClick tells apart by name.
/// </summary>
public static class GameObjectID
{
	/// <summary>The close button of a list window (the NPC shop list finds it at Thumb_YesNo/Button_No).</summary>
	public const string CLOSE_BUTTON_NAME = "Button_No";
	public const string BUTTON_HELPBOOK = "HelpBookButton";
}
