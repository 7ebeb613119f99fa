/*
 * Assembles a RankingWindow. CreateWindow must precede all other steps, since each of them
 * forwards to the stored window. The search, job and period pull-downs start from defaults the
 * window itself exposes, while the ranking type comes from the constructor. The three acquisition
 * objects are read from the factory's operations as they stand when SetRankingListAcquisition is
 * called.
 */
using System;
using UnityObject = UnityEngine.Object;


namespace PvPRanking {

	/// <summary>
	/// ランキングウィンドウの構築者クラス
	/// </summary>
	public class RankingWindowBuilder : IRankingWindowBuilder{

		private RankingWindow m_window;
		private UIFactory m_factory;
		private RankingType m_default_ranking_type;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="factory">UI系のファクトリー</param>
		public RankingWindowBuilder(UIFactory factory, RankingType default_ranking_type){
			m_factory = factory;
			m_default_ranking_type = default_ranking_type;
		}


		/// <summary>
		/// ウィンドウの作成
		/// </summary>
		public void CreateWindow(){
			m_window = RankingWindow.Create();
		}


		/// <summary>
		/// プルダウンの初期化
		/// </summary>
		public void InitPullDown(){
			m_window.InitPullDown();
		}


		/// <summary>
		/// ランキングリストの取得元をセット
		/// </summary>
		public void SetRankingListAcquisition(){
			// These are the properties Operations.CreateOperations assigns. Any property left
			// unset is passed on as null.
			var pvp = m_factory.operations.pvp_ranking_acquisition;
			var gvg = m_factory.operations.gvg_ranking_acquisition;
			var league = m_factory.operations.league_ranking_acquisition;

			m_window.SetRankingListAcquisition(pvp, gvg, league);
		}


		/// <summary>
		/// 検索条件指定プルダウンのセット
		/// </summary>
		public void SetSearchType(){
			m_window.SetSearchType(m_window.default_search_type);
		}


		/// <summary>
		/// 職業指定プルダウンのセット
		/// </summary>
		public void SetJobType(){
			m_window.SetJobType(m_window.default_job_type);
		}


		/// <summary>
		/// 期間指定プルダウンのセット
		/// </summary>
		public void SetPeriodType(){
			m_window.SetPeriodType(m_window.default_period_type);
		}


		/// <summary>
		/// ランキングの種類指定プルダウンのセット
		/// </summary>
		public void SetRankingType(){
			// Unlike the other pull-downs, the ranking type starts from the value given to the
			// constructor, such as RankingType.League.
			m_window.SetRankingType(m_default_ranking_type);
		}


		/// <summary>
		/// 戻るボタンのコマンドをセット
		/// </summary>
		public void SetBackButtonCommand(){
			m_window.SetBackButtonCommand( () => {
				if(m_window != null){
					m_window.Delete();
				}
				// The normal back button rebuilds the ranking menu, whereas
				// SetBackButtonCommandLeagueOnly ends the whole flow with finished.
				m_factory.CreateRankingMenuWindow();
			} );
		}


		/// <summary>
		/// 戻るボタンのコマンドをセット（リーグの優勝数ランキング専用）
		/// </summary>
		public void SetBackButtonCommandLeagueOnly(){
			m_window.SetBackButtonCommand( () => {
				if(m_window != null){
					m_window.Delete();
				}
				m_factory.finished();
			} );
		}


		/// <summary>
		/// ランキングリストの情報を更新する
		/// </summary>
		public void UpdateRankingList(){
			m_window.UpdateRankingList();
		}


		/// <summary>
		/// ランキング種別プルダウンを無効にするメソッド
		/// </summary>
		public void DisableRankingTypePullDownButton(){
			m_window.DisableRankingTypePullDownButton();
		}


		public RankingWindow GetWindow(){
			return m_window;
		}
	}

}
