using Xunit;

// Jobs 46-53: free PvP rooms, rankings, the official tournament, league, technical battle, WvW entry and
// battle, and siege.
public class JobsPvpTests : ServerFixture
{
	[Fact]
	public void RoomReservationHandsOverTheServersReply()
	{
		PvpReserveResponsePacket reply = null;
		CommonApi.PvpReserveStart((PvpReserveResponsePacket r) => reply = r, 900L);
		RunUntil(() => reply != null);
		Assert.Equal(ServerApiResult.Success, reply.result);
	}

	[Fact]
	public void TotalRankingArrivesAsAList()
	{
		PvpTotalRanking[] ranking = null;
		CommonApi.PvpGetTotalRankingStart(r => ranking = r, PvpTotalRankingCorse.PVP);
		RunUntil(() => ranking != null);
		Assert.Empty(ranking);
	}

	[Fact]
	public void OfficialTournamentTeamEntryReportsTheServersResult()
	{
		ServerApiResult? result = null;
		CommonApi.MakeOfficialPvPTeam(r => result = r, "Team", 2);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void LeagueEntryHandsOverTheServersReply()
	{
		LeagueEntryResponse reply = null;
		CommonApi.LeagueEntryStart(r => reply = r, 1);
		RunUntil(() => reply != null);
		Assert.Equal(ServerApiResult.Success, reply.result);
	}

	[Fact]
	public void TechnicalBattleResultArrives()
	{
		TechnicalBattleResult result = null;
		CommonApi.TechnicalBattleGetResultStart(r => result = r);
		RunUntil(() => result != null);
		Assert.NotNull(result);
	}

	[Fact]
	public void WorldOverCopyReportsTheServersResult()
	{
		ServerApiResult? result = null;
		CommonApi.WorldOverCharacterCopyStart(r => result = r, new MinimumItemInfo[0], 100);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void WvWRankRegistrationReportsTheServersResult()
	{
		ServerApiResult? result = null;
		CommonApi.WvWRegisterRank(r => result = r, 3);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void SiegeAllianceReportsTheServersResult()
	{
		ServerApiResult? result = null;
		CommonApi.SiegeMakeAlliance(r => result = r);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}
}
