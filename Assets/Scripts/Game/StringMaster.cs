/// <summary>
/// Text of the string master (StringTable) by id or by name, as the quest screens ask for it.
/// </summary>
public static class StringMaster
{
	public static string GetString(StringTable.TableData id)
	{
		return StringTable.GetStringTable(id);
	}

	public static string GetString(string key)
	{
		return StringTable.GetStringTable(key);
	}
}
