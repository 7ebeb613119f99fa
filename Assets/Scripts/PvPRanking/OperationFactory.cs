namespace PvPRanking {
	/// <summary>
	/// 独自処理ファクトリー
	/// </summary>
	public class OperationFactory : IOperationFactory{

		/// <summary>
		/// 対人ランキングの取得
		/// </summary>
		/// <returns>対人ランキングの取得クラス</returns>
		public IPvPRankingAcquisition CreatePvPRankingAcquisition(){
			// Each call returns a new instance, so nothing is shared between operation sets.
			return new PvPRankingAcquisition();
		}


		/// <summary>
		/// ギルド対抗ランキングの取得
		/// </summary>
		/// <returns>ギルド対抗ランキングの取得クラス</returns>
		public IGvGRankingAcquisition CreateGvGRankingAcquisition(){
			return new GvGRankingAcquisition();
		}


		/// <summary>
		/// リーグ優勝数ランキングの取得
		/// </summary>
		/// <returns>リーグ優勝数ランキングの取得クラス</returns>
		public ILeagueRankingAcquisition CreateLeagueRankingAcquisition(){
			return new LeagueRankingAcquisition();
		}
	}

}
