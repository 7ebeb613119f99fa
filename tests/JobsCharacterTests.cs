using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// Character jobs: create a character (2), return after death (6), stat points (30), skills (31).
public class JobsCharacterTests : ServerFixture
{
	[Fact]
	public void CreatingACharacterReportsTheServersResult()
	{
		LoggedIn();
		ChrAddResponsePacket made = null;
		CommonApi.MakePlayerStart(r => made = r, "Hero", 1, 2, 3, 4, 5, 6, 7);
		RunUntil(() => made != null);
		Assert.NotNull(made);
		// 16: made, as CharacterCreateMainWindow reads the reply.
		Assert.Equal(16, made.inResult);
	}

	[Fact]
	public void ReturningAfterDeathReportsSuccess()
	{
		ServerApiResult? result = null;
		CommonApi.DoDeadReturnStart(r => result = r, true);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void StatPointCalculationHandsOnTheAppliedResultAndStats()
	{
		ChrStatResponsePacket stats = null;
		StatusApplyResponsepPacket.Result applied = default;
		CommonApi.CalcChangeStatusStart((a, s) => { applied = a; stats = s; }, 1, 2, 3, 4, 5);
		RunUntil(() => stats != null);
		Assert.NotNull(stats);
		Assert.Equal(StatusApplyResponsepPacket.Result.Success, applied);
	}

	[Fact]
	public void TheLearnedSkillListArrives()
	{
		int[] skills = null;
		CommonApi.LerningSkillLoadListStart((int[] list) => skills = list);
		RunUntil(() => skills != null);
		Assert.NotNull(skills);
	}
}
