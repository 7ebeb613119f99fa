using System;

/// <summary>
/// Message texts of the string table by category and number.
/// </summary>
public static class FormatUtil
{
	public static string GetMessage(Enum category, long n)
	{
		return StringTable.GetString(category, n);
	}
}
