/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public struct TechnicalBattleClearInfo
{
	public int id;
	public int best_score;
}
