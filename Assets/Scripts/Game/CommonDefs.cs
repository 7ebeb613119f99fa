/// <summary>Object names of the pet menus' buttons (the actions the windows report by name).</summary>
public static class CommonDefs
{
	public static class UI
	{
		/// <summary>The cancel button; the pet status window also reports the back key under this name.</summary>
		public const string UIACT_CANCEL = "CancelButton";
		public const string UIACT_SYNTHESIS = "SynthesisButton";
		public const string UIACT_RANKUP = "RankUpButton";
		public const string UIACT_TO_PETSYNTH = "ToPetSynthButton";
		public const string UIACT_TO_PETOVERCTRL = "ToPetOverCtrlButton";
	}
}
