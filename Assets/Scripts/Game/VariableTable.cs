/// <summary>
/// Texts of the string table that may carry format arguments.
/// </summary>
public static class VariableTable
{
	/// <summary>
	/// The text of id, formatted with args when there are any; null when the table has no text
	/// for id.
	/// </summary>
	public static string FindOrNull(StringTable.TableData id, object[] args)
	{
		string text = StringTable.GetStringTable(id);
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		return (args != null && args.Length > 0) ? string.Format(text, args) : text;
	}
}
