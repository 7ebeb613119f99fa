using System;
using UnityEngine;

/// <summary>UI steps shared by the command helpers of CommonApi.</summary>
public static class UiTask
{
	/// <summary>
	/// Shows the message of a failed reply's result code (its text is keyed "Result.NAME" in the
	/// string table, see StringTable.GetStringTable(Enum)).
	/// </summary>
	public static Coroutine CreateMessageErrorResponseCode(Enum code)
	{
		return CommonApiBase.MessageBoxStart(StringTable.GetStringTable(code), true);
	}
}
