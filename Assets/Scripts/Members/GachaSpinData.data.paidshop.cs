namespace PaidShop
{
	public partial class GachaSpinData
	{
		/// <summary>Result of the draw, once it is known.</summary>
		public GachaSpinResult data { get; set; }
	}
}
