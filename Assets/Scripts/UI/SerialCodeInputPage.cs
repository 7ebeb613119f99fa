using System.Collections;
using UnityEngine;

/// <summary>The serial code input page: the code the player typed (CommonUtil.SerialCodeInputTask reads it).</summary>
public static class SerialCodeInputPage
{
	public static string code = string.Empty;

	/// <summary>Asks the player for a code (of the form SERIAL_CODE_LEN); OK keeps the typed code, Cancel none.</summary>
	public static IEnumerator Input()
	{
		code = string.Empty;
		yield return CommonApiBase.InputDialogTask((ok, text) => code = ok ? text ?? string.Empty : string.Empty,
			string.Empty, PlayerStatusDataManager.SERIAL_CODE_LEN, StringTable.GetStringTable(StringTable.TableData.YES),
			StringTable.GetStringTable(StringTable.TableData.NO), PlayerStatusDataManager.SERIAL_CODE_LEN.Length, string.Empty,
			UIInput.KeyboardType.Default, null, null);
	}
}
