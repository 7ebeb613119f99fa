using Xunit;

// Guild jobs: guild management (11), guardian (14).
public class JobsGuildTests : ServerFixture
{
	[Fact]
	public void AMessagePostedOnAMadeGuildsBoardIsListedWithItsPoster()
	{
		ServerApiResult? made = null;
		CommonApi.MakeGuildStart(r => made = r, "Knights", 100);
		RunUntil(() => made != null);
		GuildInfo? info = null;
		GuildMemberInfo[] members = null;
		CommonApi.GetGuildInfoStart((g, m) => { info = g; members = m; });
		RunUntil(() => info != null);
		ServerApiResult? posted = null;
		CommonApi.GuildMessagePostStart(r => posted = r, "Meet at noon");
		RunUntil(() => posted != null);
		GuildMessageElement[] board = null;
		CommonApi.GuildMessageListStart((list, more) => board = list, 0, 50);
		RunUntil(() => board != null);
		Assert.Equal("Knights", info.Value.name);
		// Its maker leads it, and its post heads the board.
		GuildMemberInfo leader = Assert.Single(members);
		Assert.Equal(leader.charactor_no, info.Value.leader_no);
		GuildMessageElement message = Assert.Single(board);
		Assert.Equal("Meet at noon", message.message);
		Assert.Equal(leader.name, message.name);
	}

	[Fact]
	public void AGuardianTheLeaderEmploysIsListedWithItsMonster()
	{
		ServerApiResult? made = null;
		CommonApi.MakeGuildStart(r => made = r, "Wardens", 100);
		RunUntil(() => made != null);
		GuardianGetData? employed = null;
		CommonApi.GuildGuardianGet(d => employed = d, 1);
		RunUntil(() => employed != null);
		GuardianData[] held = null;
		CommonApi.GuildGuardianGetInfo(list => held = list);
		RunUntil(() => held != null);
		Assert.Equal(ServerApiResult.Success, employed.Value.result);
		Assert.NotEqual(0, employed.Value.mob_no);
		Assert.Equal(employed.Value.mob_no, Assert.Single(held).mob_no);
	}
}
