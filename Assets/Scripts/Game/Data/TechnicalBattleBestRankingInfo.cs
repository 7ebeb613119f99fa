/// <summary>Best result of one technical battle: the highest score and the lowest time.</summary>
public class TechnicalBattleBestRankingInfo
{
	/// <summary>Technical battle number (TechnicalBattleElement id).</summary>
	public int id;
	public int max_score;
	public int min_score;
}
