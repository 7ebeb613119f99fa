using System.Collections;
using UnityEngine;

/// <summary>Small UI helpers of the menus.</summary>
public static class UIUtility
{
	/// <summary>Creates a UI prefab under the UI root of the name (CommonApiBase.CreateUi).</summary>
	public static GameObject CreatePrefab(string uiRootName, string resourcePath)
	{
		return CommonApiBase.CreateUi(uiRootName, resourcePath);
	}

	/// <summary>
	/// Shows the server error message box when the result is a failure and runs until it is
	/// closed; a success, or a result not set (a sale outside a guild passes its unset guild result), ends at once.
	/// </summary>
	public static IEnumerator AlertIfFailed(ServerApiResult result)
	{
		if (result == ServerApiResult.SUCCESS || result == ServerApiResult.None)
		{
			yield break;
		}
		yield return CommonApi.OpenErrorDialog(null, StringTable.GetStringTable(StringTable.TableData.DIALOG_TITLE_ERROR), StringTable.GetStringTable(StringTable.TableData.DIALOG_MESSAGE_ERROR_SERVER_ERROR), true);
	}
}
