namespace PvPRanking
{
	public interface IGvGRankingAcquisition
	{
		PeriodType period_type { get; set; }
	}
}
