/// <summary>
/// Text of the current language by its key (the string table's named texts).
/// </summary>
public static class Lang
{
	public static string get(string key)
	{
		return StringTable.GetStringTable(key);
	}
}
