namespace PaidShop
{
	/// <summary>
	/// アバターの表示用情報パック
	/// </summary>
	public class AvatarPreviewPack
	{
		/// <summary>
		/// プレイヤーのインデックスナンバー
		/// </summary>
		public int playerIndex { get; set; }

		/// <summary>
		/// プレイヤーの情報
		/// </summary>
		public PlayerInfo[] playerInfo { get; set; }

		/// <summary>
		/// 男女ナンバー
		/// </summary>
		public int sexNo { get; set; }
	}
}
