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
	/// Shows the server error message box when the result is not a success and runs until it is
	/// closed; a success ends at once.
	/// </summary>
	public static IEnumerator AlertIfFailed(ServerApiResult result)
	{
		if (result == ServerApiResult.SUCCESS)
		{
			yield break;
		}
		yield return CommonApi.OpenErrorDialog(null, StringTable.GetStringTable(StringTable.TableData.DIALOG_TITLE_ERROR), StringTable.GetStringTable(StringTable.TableData.DIALOG_MESSAGE_ERROR_SERVER_ERROR), true);
	}
}
