/// <summary>Names of the buttons of the board lists.</summary>
public static class PlayerBoardListWindow
{
	/// <summary>Name of the button that opens the help book.</summary>
	public const string SET_FLAGS = "HelpBookButton";
}
