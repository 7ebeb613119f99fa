/*
 * Drives a menu builder in a fixed order. The window is created first, then the four button
 * commands and the help book check are applied, and the finished window is returned.
 */
namespace PvPRanking {
	/// <summary>
	/// ランンキングメニューウィンドウの監督
	/// </summary>
	public class RankingMenuWindowDirector{

		/// <summary>
		/// ランンキングメニューウィンドウの作成
		/// </summary>
		/// <param name="builder">ランンキングメニューウィンドウの構築者</param>
		/// <returns>作成したランンキングメニューウィンドウのクラス</returns>
		public RankingMenuWindow Create(IRankingMenuWindowBuilder builder){
			builder.CreateWindow();
			builder.SetPvPRankingButtonCommand();
			builder.SetGvGRankingButtonCommand();
			builder.SetLeagueRankingButtonCommand();
			builder.SetCloseButtonCommand();
			builder.SetHelpBookElement();
			return builder.GetWindow();
		}
	}

}
