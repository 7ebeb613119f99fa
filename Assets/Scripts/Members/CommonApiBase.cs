using UnityEngine;

public partial class CommonApiBase
{
	/// <summary>A window under parentObj (or the UI root uiRootName), one of its kind (multipleOk false).</summary>
	static public GameObject CreateUi(GameObject parentObj, string uiRootName, string resoucePath)
	{
		return CreateUi(parentObj, uiRootName, resoucePath, false);
	}
}
