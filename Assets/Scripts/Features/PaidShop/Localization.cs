/// <summary>Texts by key, from the string table.</summary>
public static class Localization
{
	public static string Get(string key)
	{
		return StringTable.GetStringTable(key);
	}
}
