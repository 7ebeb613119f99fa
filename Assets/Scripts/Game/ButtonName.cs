namespace MyRoom
{
	/// <summary>Object names of the furniture build shortening menu's buttons.</summary>
	public static class ButtonName
	{
		public const string USE_BUTTON = "UseButton";
		public const string BACK_BUTTON = "BackButton";
	}
}
