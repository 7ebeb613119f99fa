using System;

/// <summary>
/// Texts of the alerts, from the string table's named texts ("eUI_LOC.member").
/// </summary>
public static class AlertMessages
{
	public static string GetTxt(Enum id)
	{
		return StringTable.GetStringTable(id);
	}
}
