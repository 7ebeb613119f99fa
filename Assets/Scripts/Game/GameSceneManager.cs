/// <summary>
/// Scene-wide access to the game's data (reached through Singleton&lt;GameSceneManager&gt;).
/// </summary>
public class GameSceneManager
{
	/// <summary>
	/// A text of a named data table by its number: "StringTable" is the string table; other tables
	/// hold no texts and give an empty string.
	/// </summary>
	public string GetNameFromDatabase(string table, int id)
	{
		if (table == "StringTable")
		{
			return StringTable.GetStringTable(id);
		}
		return string.Empty;
	}
}
