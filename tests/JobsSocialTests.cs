using Xunit;

// Social jobs: emotes (7), mail items (8), friends (9), party (10), guild (11-14).
public class JobsSocialTests : ServerFixture
{
	[Fact]
	public void TheAccountsEmotionListArrives()
	{
		int[] emotions = null;
		CommonApi.AccountEmotionListRequestPacket(r => emotions = r);
		RunUntil(() => emotions != null);
		Assert.NotNull(emotions);
	}

	[Fact]
	public void TakingAMailsItemReportsSuccess()
	{
		ServerApiResult? result = null;
		CommonApi.MailGainItemStart(r => result = r, MailGroup.FRIEND_RECEIVE, 5L);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void TheFriendListArrives()
	{
		FriendInfo[] friends = null;
		CommonApi.ListingFriend(r => friends = r, true);
		RunUntil(() => friends != null);
		Assert.NotNull(friends);
	}

	[Fact]
	public void ThePartyMemberListArrivesWithItsRecruitingFlag()
	{
		PartyMemberInfo[] members = null;
		bool? free = null;
		CommonApi.GetPartyMemberListStart((PartyMemberInfo[] list, PartyMemberInfo leader, bool f) => { members = list; free = f; }, true);
		RunUntil(() => members != null);
		Assert.NotNull(members);
		Assert.NotNull(free);
	}

	[Fact]
	public void AMadeGuildIsTheOneReadBack()
	{
		ServerApiResult? made = null;
		CommonApi.MakeGuildStart(r => made = r, "Knights", 100);
		RunUntil(() => made != null);
		GuildInfo? info = null;
		CommonApi.GetGuildInfoStart((g, members) => info = g, 9, true);
		RunUntil(() => info != null);
		Assert.Equal(ServerApiResult.Success, made);
		Assert.Equal("Knights", info.Value.name);
	}

	[Fact]
	public void TheGuildRecruitingBoardArrives()
	{
		GuildRecruitListRespons.GuildRecruitInfo[] guilds = null;
		bool? more = null;
		CommonApi.ListGuildOrderRecruittStart((list, remnants) => { guilds = list; more = remnants; }, 0, true);
		RunUntil(() => guilds != null);
		Assert.NotNull(guilds);
		Assert.NotNull(more);
	}

	[Fact]
	public void UsingAGuildSkillReportsSuccess()
	{
		ServerApiResult? result = null;
		CommonApi.GuildSkillUseStart(r => result = r, 3);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void TheGuildGuardiansArrive()
	{
		GuardianData[] guardians = null;
		CommonApi.GuildGuardianGetInfo(r => guardians = r);
		RunUntil(() => guardians != null);
		Assert.NotNull(guardians);
	}
}
