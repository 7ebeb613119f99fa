/// <summary>
/// GameObject names of window parts that OnChildClick tells apart by name.
/// </summary>
public static class GameObjectID
{
	public const string CLOSE_BUTTON_NAME = "CloseButton";
	public const string BUTTON_HELPBOOK = "HelpBookButton";
}
