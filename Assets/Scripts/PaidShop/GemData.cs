namespace PaidShop
{
	/// <summary>
	/// ジェム所持情報のデータクラス
	/// </summary>
	public partial class GemData
	{
		/// <summary>
		/// ジェム所持数
		/// </summary>
		public int gem { get; set; }

		/// <summary>
		/// 有償ジェム所持数
		/// </summary>
		public int paidGem { get { return gem - freeGem; } }

		/// <summary>
		/// 無償ジェム所持数
		/// </summary>
		public int freeGem { get; set; }

		/// <summary>
		/// ガチャチケット所持数
		/// </summary>
		public int ticket { get; set; }
	}
}
