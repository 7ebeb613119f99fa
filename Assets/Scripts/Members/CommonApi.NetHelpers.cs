using System;
using System.Collections;
using UnityEngine;

public partial class CommonApi
{
	/// <summary>A message box (title, message) as a coroutine; act runs when it is closed.</summary>
	public static IEnumerator OpenErrorDialog(Action act, string title, string message, bool isModal)
	{
		return CommonApiBase.MessageBoxTask(act, title, message, isModal);
	}

	/// <summary>The base (foot) position of a field player, where texts shown over it are anchored.</summary>
	public static Vector3 GetFieldPlayerAliasedBasePos(FieldPlayer player)
	{
		return player.transform.position;
	}

	/// <summary>The text of a string table entry.</summary>
	public static string GetMessageData(StringTable.TableData id)
	{
		return StringTable.GetStringTable(id);
	}
}
