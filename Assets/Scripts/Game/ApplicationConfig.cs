namespace PaidShop
{
	/// <summary>
	/// The web server's address as the shop texts carry it: as is, and escaped (the form in which it
	/// survives unescaping the whole text).
	/// </summary>
	public static class ApplicationConfig
	{
		public static string SERVER_ADDRESS_UNESCAPE
		{
			get { return GameConstants.ResourceServerUrl; }
		}

		public static string SERVER_ADDRESS_ESCAPE
		{
			get { return System.Uri.EscapeDataString(SERVER_ADDRESS_UNESCAPE); }
		}
	}
}
