/// <summary>
/// The button that leads to the AC shop from other windows.
/// </summary>
public static class AcShopButton
{
	/// <summary>GameObject name of the button, as OnChildClick sees it.</summary>
	public const string ButtonName = "AcShopButton";
}
