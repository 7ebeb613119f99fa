using UnityEngine;

/// <summary>Lets a parent object create a window under itself: parent.CreateUi(root, path, multipleOk).</summary>
public static class GameObjectUiExtension
{
	public static GameObject CreateUi(this GameObject parentObj, string uiRootName, string resoucePath, bool multipleOk)
	{
		return CommonApiBase.CreateUi(parentObj, uiRootName, resoucePath, multipleOk);
	}
}
