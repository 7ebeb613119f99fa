/// <summary>
/// Names of shared window prefabs and of the buttons inside them: the prefab a window is created
/// from, and the object names OnChildClick compares against.
/// </summary>
public static class Prefab
{
	public static class UI共通
	{
		public const string 転生素材選択ウィンドウ = "ReincarnationCostItemSelectWindow";
		public const string ボタン_Cancel = "Button_Cancel";
		public const string ボタン_OK = "Button_OK";
		public const string ボタン_ShopOpenDLC = "Button_ShopOpenDLC";
	}
}
