namespace PvPRanking {
	/// <summary>
	/// 独自処理
	/// </summary>
	public class Operations{

		/// <summary>
		/// 対人ランキングの取得処理
		/// </summary>
		public IPvPRankingAcquisition pvp_ranking_acquisition{
			get;
			set;
		}


		/// <summary>
		/// ギルド対抗ランキングの取得処理
		/// </summary>
		public IGvGRankingAcquisition gvg_ranking_acquisition{
			get;
			set;
		}


		/// <summary>
		/// リーグ優勝数ランキングの取得処理
		/// </summary>
		public ILeagueRankingAcquisition league_ranking_acquisition{
			get;
			set;
		}


		/// <summary>
		/// 独自処理群を作成
		/// </summary>
		/// <param name="factory">独自処理ファクトリー</param>
		public void CreateOperations(IOperationFactory factory){
			// Overwrites all three acquisitions; anyone holding the old references keeps the old
			// instances.
			pvp_ranking_acquisition = factory.CreatePvPRankingAcquisition();
			gvg_ranking_acquisition = factory.CreateGvGRankingAcquisition();
			league_ranking_acquisition = factory.CreateLeagueRankingAcquisition();
		}
	}

}
