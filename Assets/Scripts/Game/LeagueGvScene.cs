/// <summary>Builds the guild league's request packets.</summary>
public static class LeagueGvScene
{
	public static LeagueGvDataInitRequest CreateDataInitPacket()
	{
		return new LeagueGvDataInitRequest();
	}

	public static LeagueGvEntryReadyRequest CreateEntryReadyPacket()
	{
		return new LeagueGvEntryReadyRequest();
	}

	public static LeagueGvEntryReadyCancelRequest CreateEntryReadyCancelPacket()
	{
		return new LeagueGvEntryReadyCancelRequest();
	}

	public static LeagueGvEntryReadyInfoRequest CreateEntryReadyInfoPacket()
	{
		return new LeagueGvEntryReadyInfoRequest();
	}

	/// <summary>The league status of a guild (-1: the player's own guild).</summary>
	public static LeagueGvStatusGetRequest CreateStatusGetPacket(int guildNo)
	{
		return new LeagueGvStatusGetRequest(guildNo);
	}

	/// <summary>A ranking of the given kind, the current one or (isLast) the last one.</summary>
	public static LeagueGvRankingRequest CreateGvRankingPacket(int rankingType, bool isLast)
	{
		return new LeagueGvRankingRequest(rankingType, isLast);
	}
}
