/// <summary>
/// Builds the league (PvP season) requests of the league scene.
/// </summary>
public static class LeagueScene
{
	public static LeagueDataInitRequest CreateDataInitPacket()
	{
		return new LeagueDataInitRequest();
	}

	/// <summary>Status of a character; -1 for the player's own.</summary>
	public static LeagueStatusGetRequest CreateStatusGetPacket(int character_no)
	{
		return new LeagueStatusGetRequest(character_no);
	}

	public static LeagueEntryRequest CreateEntryPacket(int entryRule)
	{
		return new LeagueEntryRequest(entryRule);
	}

	public static LeagueEntryCancelRequest CreateEntryCancelPacket()
	{
		return new LeagueEntryCancelRequest();
	}

	/// <summary>Ranking of a type, of the last period (true) or the current one, for a feature number.</summary>
	public static LeaguePvRankingRequest CreatePvRankingPacket(int rankingType, bool last, int featureNo)
	{
		return new LeaguePvRankingRequest(rankingType, last, featureNo);
	}

	public static LeagueListEntryRequest CreateListEntryPacket()
	{
		return new LeagueListEntryRequest();
	}

	public static LeagueMatchingInfoRequest CreateGetMatchingInfoPacket()
	{
		return new LeagueMatchingInfoRequest();
	}

	/// <summary>Results of a character; -1 for the player's own.</summary>
	public static LeagueResultGetRequest CreateResultGetPacket(int character_no)
	{
		return new LeagueResultGetRequest(character_no);
	}
}
