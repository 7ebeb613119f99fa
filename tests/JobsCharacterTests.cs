using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// Character jobs: create a character (2), stat points (30), skills (31); restore a deleted one (return after death (6): MoveTests).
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

	[Fact]
	public void AReturnTicketWithNoDeletedCharacterIsRefused()
	{
		LoggedIn();
		TextAsset text = (TextAsset)Resources.Load("Language/StringTable_English");
		StringTable.StringTableLoad(text.bytes, text.bytes.Length);
		if (Object.FindObjectOfType<UIRoot>() == null)
		{
			new GameObject("UI Root (2D)").AddComponent<UIRoot>();
		}
		bool? used = null;
		RestorationDeletedCharacter.Ctrl.RestorationDeletedCharacterController.Create(r => used = r, 1);
		OkWindowExec refusal = null;
		RunUntil(() => (refusal = Object.FindObjectOfType<OkWindowExec>()) != null);
		// The account deleted none: its refusal shows instead of the list, and the ticket stays unused.
		Assert.NotNull(refusal);
		Assert.Null(Object.FindObjectOfType<RestorationDeletedCharacter.UI.RestorationDeletedCharacterWindow>());
		UiPanelControl.DispatchBackKey();
		RunUntil(() => used != null);
		Assert.False(used);
	}
}
