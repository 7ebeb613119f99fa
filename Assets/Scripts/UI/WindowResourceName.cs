/// <summary>UI root names and prefab paths the shop windows are created from (CommonApiBase.CreateUi).</summary>
public static class WindowResourceName
{
	/// <summary>The root the shop top window is made under.</summary>
	public const string AcShopTopWindow = "AcShopTopWindow";
	/// <summary>The shop top window prefab, in the folder of the windows added onto the common canvas.</summary>
	public const string AddCommonCanvasDir = "UI/Common/AcShopTopWindow";
}
