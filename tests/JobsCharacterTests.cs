using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// Character jobs: create and rename a character (2), stat points (30), skills (31); restore a deleted one (return after death (6): MoveTests).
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

	// A name change by item (CharacterNameChange) to the name of another character is refused, and the job's error
	// dialog tells the player the name is taken (its answer for ErrorChangeFirstNameAlready).
	[Fact]
	public void ARenameToATakenNameIsRefusedAsTaken()
	{
		Veteran();
		ChrAddResponsePacket other = null;
		CommonApi.MakePlayerStart(r => other = r, "Bee", 0, 2, 3, 4, 5, 6, 7);
		RunUntil(() => other != null);
		ChangeNameByItemResponse renamed = null;
		net.ExchangePacket<ChangeNameByItemResponse>(r => renamed = r, new ChangeNameByItemRequest(0, "Bee"));
		RunUntil(() => renamed != null);
		LoadEnglishStrings();
		new GameObject("UI Root (2D)").AddComponent<UIRoot>();
		CharacterNameChange change = new GameObject().AddComponent<CharacterNameChange>();
		change.StartCoroutine((IEnumerator)typeof(CharacterNameChange).GetMethod("ShowErrorDialog", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(change, new object[] { "Rename", renamed.result, 0 }));
		OKWindow window = null;
		RunUntil(() => (window = Object.FindObjectOfType<OKWindow>()) != null);
		Assert.Equal(StringTable.GetStringTable(StringTable.TableData.common170), window.transform.Find("Sprite/Msg").GetComponent<UILabel>().text);
		// Closed by its back key, so that it is not left over a later test's windows.
		window.OnBackKey();
		RunUntil(() => window == null);
		// The character select's rename (a restored character's) to that name: InvalidInput, which its switch shows as RENAME_ERROR.
		ServerApiResult? refused = null;
		CommonApi.RenameSelfStart(r => refused = r, 0, "Bee");
		RunUntil(() => refused != null);
		Assert.Equal(ServerApiResult.InvalidInput, refused);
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
	public void AStatusReplyGivesTheNewPlayersStatusItsHp()
	{
		// The player's status as the player controller makes it, empty, set from its first status reply.
		GlobalResourceLoader.LoadResourceTables(GlobalResources.GLOBAL_RESOURCES, p => { });
		ChrStatResponsePacket stats = null;
		net.ExchangePacket<ChrStatResponsePacket>(r => stats = r, new ChrStatRequestPacket());
		RunUntil(() => stats != null);
		PlayerStatus status = new PlayerStatus();
		status.SetStatus(stats);
		Assert.True(stats.inHP > 0);
		Assert.Equal(stats.inHP, status.hp);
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
		LoadEnglishStrings();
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
