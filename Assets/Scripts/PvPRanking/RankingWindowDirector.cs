/*
 * Drives a ranking window builder in one fixed sequence with two variants. Both create the window,
 * fill in the data sources and pull-down values, set a back command and load the list before
 * returning the window. The league-only variant uses the back command that ends the flow and then
 * disables the ranking type pull-down.
 */
using System;
using UnityObject = UnityEngine.Object;


namespace PvPRanking {

	/// <summary>
	/// ランキングウィンドウの監督クラス
	/// </summary>
	public class RankingWindowDirector{

		/// <summary>
		/// ランキングウィンドウの作成
		/// </summary>
		/// <param name="builder">ランキング表示ウィンドウの構築者</param>
		/// <returns>作成したランキングウィンドウのクラス</returns>
		public RankingWindow Create(IRankingWindowBuilder builder){
			builder.CreateWindow();
			builder.InitPullDown();
			builder.SetRankingListAcquisition();
			builder.SetSearchType();
			builder.SetJobType();
			builder.SetPeriodType();
			builder.SetRankingType();
			builder.SetBackButtonCommand();
			// The list is loaded only after every pull-down value has been set.
			builder.UpdateRankingList();
			return builder.GetWindow();
		}


		/// <summary>
		/// ランキングウィンドウの作成（リーグの優勝数ランキング専用）
		/// </summary>
		/// <param name="builder">ランキング表示ウィンドウの構築者</param>
		/// <returns>作成したランキングウィンドウのクラス</returns>
		public RankingWindow CreateLeagueOnly(IRankingWindowBuilder builder){
			builder.CreateWindow();
			builder.InitPullDown();
			builder.SetRankingListAcquisition();
			builder.SetSearchType();
			builder.SetJobType();
			builder.SetPeriodType();
			builder.SetRankingType();
			builder.SetBackButtonCommandLeagueOnly();
			builder.UpdateRankingList();
			builder.DisableRankingTypePullDownButton();
			return builder.GetWindow();
		}
	}

}
