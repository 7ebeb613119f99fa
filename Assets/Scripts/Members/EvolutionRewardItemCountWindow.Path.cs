public partial class EvolutionRewardItemCountWindow
{
	/// <summary>Child paths of the window's prefab its focus list is built from (the buttons are told apart by these names in OnClickTask).</summary>
	private static class Path
	{
		public const string ANDROIDBACKKEYDETECT = "AndroidBackKeyDetect";

		public static class UI
		{
			public const string ACCEPTBUTTON = "Btn_Accept";
			public const string CANCELBUTTON = "Btn_Cancel";
		}
	}
}
