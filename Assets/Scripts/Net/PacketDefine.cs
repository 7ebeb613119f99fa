namespace Net
{
	/// <summary>Names used in the requests for the shop's web resources.</summary>
	public static class PacketDefine
	{
		/// <summary>The request header key sent with the shop's settings downloads (the same key as ACShopMainWindow's).</summary>
		public const string HeaderPropertyAAS = "ACSHOP_REQUEST_HEADER_KEY";
	}
}
