/*
 * Creates the three ranking list sources, PvP, GvG and league, as interfaces.
 */
namespace PvPRanking
{
	public interface IOperationFactory
	{
		IGvGRankingAcquisition CreateGvGRankingAcquisition();
		ILeagueRankingAcquisition CreateLeagueRankingAcquisition();
		IPvPRankingAcquisition CreatePvPRankingAcquisition();
	}
}
