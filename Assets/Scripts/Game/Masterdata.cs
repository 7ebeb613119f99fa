/// <summary>
/// Texts of the master data by their text id (the string table's numbered texts).
/// </summary>
public static class Masterdata
{
	public static string TextFromID(uint id)
	{
		return StringTable.GetStringTable(id);
	}
}
