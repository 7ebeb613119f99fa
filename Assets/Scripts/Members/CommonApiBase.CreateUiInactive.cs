using UnityEngine;

public partial class CommonApiBase
{
	/// <summary>
	/// A UI object under the UI root uiRootName, one of many by default (list bars), left inactive
	/// when createInActive until the list it is put in activates it.
	/// </summary>
	static public GameObject CreateUi(string uiRootName, string resoucePath, bool multipleOk = true, bool createInActive = false)
	{
		GameObject obj = CreateUi(uiRootName, resoucePath, multipleOk);
		if (createInActive)
		{
			obj.SetActive(false);
		}
		return obj;
	}
}
