namespace PaidShop
{
	/// <summary>
	/// ガチャのスピン情報
	/// </summary>
	public partial class GachaSpinData
	{
		/// <summary>
		/// スピン方法
		/// </summary>
		public SpinType type { get; set; }

		/// <summary>
		/// ガチャのプールセット情報
		/// </summary>
		public GachaDetailInfo info { get; set; }

		/// <summary>
		/// ガチャのセット情報
		/// </summary>
		public GachaSet set { get; set; }
	}
}
