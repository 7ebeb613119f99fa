using UnityEngine;

public partial class CommonApiBase
{
	/// <summary>A window under parentObj (or the UI root uiRootName), one of its kind (multipleOk false).</summary>
	static public GameObject CreateUi(GameObject parentObj, string uiRootName, string resoucePath)
	{
		return CreateUi(parentObj, uiRootName, resoucePath, false);
	}

	/// <summary>A window under the UI root of the given kind (the game's UI root).</summary>
	static public GameObject CreateUi(string resoucePath, PrefabType type, bool multipleOk)
	{
		return CreateUi(null, resoucePath, multipleOk);
	}

	/// <summary>Prefab of the status preview window (under the UI root).</summary>
	public const string kStatusPreviewWindowUiPath = "StatusPreviewWindow";

	/// <summary>Prefab names of the windows made through CreateUi.</summary>
	public static class PrefabTableDataAccessor
	{
		public const string uiOfficialPvPResultDetailWindow = "OfficialPvResultDetailWindow";
		public const string atlasUI = "atlasUI";
	}
}
