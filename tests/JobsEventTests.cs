using Xunit;

// Jobs 44, 45 and 54-60: login bonus, campaigns, defense, total point ranking, challenge and evolution
// dungeons, user raid, the rescue board and field events.
public class JobsEventTests : ServerFixture
{
	[Fact]
	public void TheFirstLoginOfADayGetsTheDailyBonusOnce()
	{
		LoginBonusGetResponsePacket first = null, again = null;
		CommonApi.LoginBonusGetStart(r => first = r, 3);
		RunUntil(() => first != null);
		CommonApi.LoginBonusGetStart(r => again = r, 3);
		RunUntil(() => again != null);
		// Day 1 of the chain, as NotifyLoginContinueWindow shows it; the second ask of the day gets nothing.
		Assert.True(first.dailyLoginBonusInfo.isGetBonus);
		Assert.Equal(1, LoginBonusUtil.GetGainCount(first.dailyLoginBonusInfo.chainGainCount));
		Assert.False(again.dailyLoginBonusInfo.isGetBonus);
	}

	[Fact]
	public void ACharacterNotReturningIsOfferedNoComeback()
	{
		// LoginBonusReceive tells of a bonus when ComeBackChecks hands any comeback on: one not returning is refused both.
		ComeBackCheckResponsePacket[] comebacks = null;
		net.StartCoroutine(CommonApi.ComeBackChecks(r => comebacks = r));
		RunUntil(() => comebacks != null);
		Assert.Empty(comebacks);
	}

	[Fact]
	public void AnAppliedCampaignIsListedAsApplied()
	{
		// As CampaignApplyControl (the HUD's bonus entry) applies, then lists again.
		ApplyCampaignResponsePacket reply = null;
		GetCampaignListResponsePacket list = null;
		CommonApi.CampaignApplySrart(r => reply = r, 1);
		CommonApi.CampaignListGetSrart(r => list = r, 0);
		RunUntil(() => list != null);
		Assert.Equal(ServerApiResult.Success, reply.result);
		Assert.True(list.CampaignInfoList.Find(c => c.CampaignNo == 1).IsApplied);
	}

	// A defense room made (DefenseAcceptanceMode.CreateRoomTask) succeeds as the code reads it ((MapApiResult)16), and
	// the list it reads next names the player's room, the reserve it enters.
	[Fact]
	public void ADefenseRoomMadeIsThePlayersRoom()
	{
		MapApiResult? mapResult = null;
		CommonApi.DefenseMakeRoomStart((r, m) => mapResult = m, 0, 4, 600, 60, "", "", 5, 1, 999, 0, 0);
		RunUntil(() => mapResult != null);
		long reserve = 0;
		PvpRoomInfo[] rooms = null;
		CommonApi.DefenseListRoomStart((id, list) => { reserve = id; rooms = list; }, 0);
		RunUntil(() => rooms != null);
		Assert.Equal((MapApiResult)16, mapResult);
		Assert.NotEqual(0, reserve);
	}

	// The point ranking's status names the running event (glo_TotalPointRankingEventData 1), which
	// TotalPointRankingManager looks up, and ranks the player taking part.
	[Fact]
	public void TotalPointRankingStatusNamesTheRunningEvent()
	{
		TotalPointRankingEventStatusGetResponse reply = null;
		CommonApi.TotalPointRankingEventStatusGetStart(r => reply = r);
		RunUntil(() => reply != null);
		Assert.Equal((1, 1), (reply.event_id, reply.ranking_rank));
	}

	// A challenge dungeon's room made (ChallengeDungeonCreateMenu.MakeRoom) is found by the list its entry reads
	// (EnterRoom: the player's room), played on the dungeon's first floor.
	[Fact]
	public void AChallengeRoomMadeIsThePlayersRoomOnItsFirstFloor()
	{
		MapApiResult? made = null;
		CommonApi.ChallengeMakeRoomStart(r => made = r, 4, 1800, 1800, "0", "", FieldVsRule.CHALLENGE_DUNGEON, 1, 1, 1, 80, 0);
		RunUntil(() => made != null);
		long room = 0;
		PvpRoomInfo[] rooms = null;
		CommonApi.ChallengeListRoomStart((id, list) => { room = id; rooms = list; }, CommonApi.PvpRoomSerchOrganizeType.FULL_LEVEL);
		RunUntil(() => rooms != null);
		Assert.Equal(MapApiResult.SUCCESS, made);
		PvpRoomInfo listed = Assert.Single(rooms);
		Assert.Equal(listed.room_uid, room);
		Assert.Equal((1, 302), (listed.mission_no, listed.map_no));
		// Its details name the floor played, which CDgnController finds (NowFloorElement): the first, on that field.
		PvpRoomDetailInfo? detail = null;
		CommonApi.PvpGetRoomDetailStart(d => detail = d);
		RunUntil(() => detail != null);
		LoadSystemData();
		Assert.Equal(302, GlobalResources.GLOBAL_RESOURCES.challeDungeonFloorData.Find(detail.Value.any_master_id, detail.Value.floor_id).field_no);
	}

	// The challenge dungeon's DP repair (ChallengeDungeonMenuManager.CreateRepairWindow, then the repair window's bar:
	// ChangeDPItemSelectWindow) lists the repair items held (glo_ConstData DUNGEON_POINT_REPAIR_ITEM) and shows the first
	// one chosen: the Healing Potion (2001) a new character carries.
	[Fact]
	public void TheDungeonPointRepairItemMenuShowsTheFirstRepairItemHeld()
	{
		if (GameSystemBase.uiRoot == null)
		{
			GameSystemBase.uiRoot = new UnityEngine.GameObject("UI Root").AddComponent<UIRoot>();
		}
		LoadSystemData();
		LoadAtlases();
		ChallengeDungeonMenuManager manager = new UnityEngine.GameObject("ChallengeDungeonMenu").AddComponent<ChallengeDungeonMenuManager>();
		bool bagRead = false;
		manager.StartCoroutine(Then(manager.GetBagItem(), () => bagRead = true));
		RunUntil(() => bagRead);
		UnityEngine.GameObject from = new UnityEngine.GameObject("ChallengeDungeonMainMenu");
		manager.StartCoroutine(manager.CreateRepairWindow(from, false));
		RunUntil(() => UnityEngine.Object.FindObjectOfType<ChallengeDungeonTryFailMenu>() != null);
		manager.ChangeDPItemSelectWindow(false);
		EvolutionDungeonItemSelectMenu menu = UnityEngine.Object.FindObjectOfType<EvolutionDungeonItemSelectMenu>();
		UILabel name = (UILabel)typeof(EvolutionDungeonItemSelectMenu).GetField("m_ItemNameLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
		Assert.Equal("Healing Potion", name.text);
		manager.DeleteDPRepairWindow();
		UnityEngine.Object.DestroyImmediate(from);
		foreach (ChallengeDungeonMainMenuWindow opened in UnityEngine.Object.FindObjectsOfType<ChallengeDungeonMainMenuWindow>())
		{
			UnityEngine.Object.DestroyImmediate(opened.gameObject);
		}
		UnityEngine.Object.DestroyImmediate(manager.gameObject);
		ChallengeDungeonMenuManager.inst = null;
	}

	// A challenge dungeon's bar in the menu's list (ChallengeDungeonMainMenuWindow) tells the time left to the dungeon's end:
	// an end date with its time of day (as the list's own check reads it, with seconds) three days on is three days.
	[Fact]
	public void AChallengeDungeonsBarTellsTheDaysLeftToItsEndDateAndTime()
	{
		Assert.Equal("3 day(s) left", DungeonBarTimeLeft("2026/12/20", "12:00:00"));
	}

	// An end time of day alone (with seconds, as that check reads it) is today's: two and a half hours on is two hours.
	[Fact]
	public void AChallengeDungeonsBarTellsTheHoursLeftToItsEndTimeOfDay()
	{
		Assert.Equal("2 hour(s) left", DungeonBarTimeLeft("", "14:30:00"));
	}

	/// <summary>The time left a dungeon bar shows at noon on 2026/12/17 for Slime Cave ending as given.</summary>
	static string DungeonBarTimeLeft(string end, string endTimeOfDay)
	{
		LoadSystemData();
		LoadAtlases();
		LoadEnglishStrings();
		UnityEngine.GameObject row = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(ChallengeDungeonMenuConstants.Path.BAR));
		ChallengeDungeonMenuBar bar = row.GetComponent<ChallengeDungeonMenuBar>();
		ChallengeDungeonElement dungeon = GlobalResources.GLOBAL_RESOURCES.challeDungeonData.Find(1);
		bar.DungeonInfo = new ChallengeDungeonElement { dungeon_id = dungeon.dungeon_id, dungeon_name = dungeon.dungeon_name, category = dungeon.category, end_time = end, end_time_hm = endTimeOfDay };
		bar.UpdateRemainingTime(new System.DateTime(2026, 12, 17, 12, 0, 0));
		string shown = ((UILabel)typeof(ChallengeDungeonMenuBar).GetField("m_TimeLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bar)).text;
		UnityEngine.Object.DestroyImmediate(row);
		return shown;
	}

	[Fact]
	public void EvolutionDungeonRoomListArrives()
	{
		PvpRoomInfo[] rooms = null;
		CommonApi.EvolutionDungeonListRoomStart((token, r) => rooms = r, 0);
		RunUntil(() => rooms != null);
		Assert.Empty(rooms);
	}

	[Fact]
	public void TheRewardOfARaidNotWonIsRefused()
	{
		if (GameSystemBase.uiRoot == null)
		{
			GameSystemBase.uiRoot = new UnityEngine.GameObject("UI Root").AddComponent<UIRoot>();
		}
		ServerApiResult? closed = null;
		// An OK window an earlier test left would be taken for the refusal (and reused by it).
		foreach (OkWindowExec earlier in UnityEngine.Object.FindObjectsOfType<OkWindowExec>())
		{
			UnityEngine.Object.DestroyImmediate(earlier.gameObject);
		}
		UserRaidRewardWindow.Create(r => closed = r, 1);
		// No raid was won in the character's room: the refusal shows in place of the reward; its OK closes the window.
		OkWindowExec refusal = null;
		RunUntil(() => (refusal = UnityEngine.Object.FindObjectOfType<OkWindowExec>()) != null);
		Assert.NotNull(refusal);
		refusal.OnBackKey();
		RunUntil(() => closed != null);
		Assert.Equal(ServerApiResult.API_401, closed.Value);
	}

	// The user raid's notices in the new method (glo_ConstData USE_NEW_USER_RAID_NOTIFY 1, UserRaidUtil): a raid's start
	// told, then its clear, with another player's start between; each stays told.
	[Fact]
	public void ARaidsNoticesToldOneAfterAnotherStayTold()
	{
		LoadSystemData();
		UserRaidUtil.SetIntUserRaidStart(1, 5, 1);
		UserRaidUtil.SetIntUserRaidStart(2, 5, 1);
		UserRaidUtil.SetIntUserRaidClear(1, 5, 1);

		Assert.False(UserRaidUtil.isUserRaidStartNotify(1, 5));
		Assert.False(UserRaidUtil.isUserRaidStartNotify(2, 5));
		Assert.False(UserRaidUtil.isUserRaidClearNotify(1, 5));
		UserRaidUtil.UserRaidNotifyClear(1);
		UserRaidUtil.UserRaidNotifyClear(2);
	}

	// A quest map's room (as QuestUtil.MakeInstanceMap makes it) whose player asks for rescue (RescueRequestController's
	// request) is listed on the rescue board: its quest and players (RescueBoardController.UpdateBarList).
	[Fact]
	public void TheRescueBoardListsARescueAskedFor()
	{
		LoadSystemData();
		if (GameSystemBase.uiRoot == null)
		{
			GameSystemBase.uiRoot = new UnityEngine.GameObject("UI Root").AddComponent<UIRoot>();
		}
		long room = 0;
		ReliefSetingsResponsePacket asked = null;
		CommonApi.MissionMakeRoomStart(r => { }, 301, 4, 0, 600, "", "", FieldVsRule.QUEST, 0, 6, 1, 999);
		CommonApi.MissionListRoomStart((uid, rooms) => room = uid, 0);
		RunUntil(() => room != 0);
		NetManager.inst.ExchangePacket<ReliefSetingsResponsePacket>(r => asked = r, new ReliefSetingsRequestPacket(room, true));
		RunUntil(() => asked != null);
		RescueBoard.Ctrl.RescueBoardController.Create(() => { });
		RescueBoard.UI.RescueBoardWindow window = UnityEngine.Object.FindObjectOfType<RescueBoard.UI.RescueBoardWindow>();
		RescueBoard.UI.RescueInfoBar bar = null;
		RunUntil(() => window.ScrollBarPanel.BarList.Count > 0 && (bar = window.ScrollBarPanel.BarList[0].GetComponent<RescueBoard.UI.RescueInfoBar>()).NumLabel.text != "");
		Assert.Equal(("The Trapped Miner", "1/4"), (bar.RoomNameLabel.text, bar.NumLabel.text));
	}

	[Fact]
	public void FieldEventScoreArrives()
	{
		Event201509GetScoreResponse reply = null;
		CommonApi.Event201509GetScoreStart(r => reply = r);
		RunUntil(() => reply != null);
		Assert.NotNull(reply.info);
	}

	// The DP repair menu (as GuildDedicatedMapMenu.DPRepairTask opens it) closes by the back key as by its back button,
	// telling its opener that no item was used.
	[Fact]
	public void TheBackKeyClosesTheDungeonPointRepairMenu()
	{
		if (GameSystemBase.uiRoot == null)
		{
			GameSystemBase.uiRoot = new UnityEngine.GameObject("UI Root").AddComponent<UIRoot>();
		}
		LoadSystemData();
		bool? used = null;
		DPRepairItemMenu menu = CommonApi.CreateUi("DP_Repair_Bridge", "DPRepairMenu").GetComponent<DPRepairItemMenu>();
		menu.SetBackAction(r => used = r);
		System.Reflection.FieldInfo dialog = typeof(CommonUtilBase).GetField("connectDialog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		UnityEngine.EngineLoop.Frame(0.02f);
		RunUntil(() => (UnityEngine.GameObject)dialog.GetValue(null) == null);
		menu.OnBackKey();
		UnityEngine.EngineLoop.Frame(0.02f);
		Assert.False(used);
		Assert.True(menu == null);
	}

	// A repair item constant row with no first value (as DPControler and DPRepairItemSelectMenu skip it) leaves the
	// menu's message naming the other repair items.
	[Fact]
	public void TheDungeonPointRepairMenuSkipsARepairItemRowWithNoValue()
	{
		if (GameSystemBase.uiRoot == null)
		{
			GameSystemBase.uiRoot = new UnityEngine.GameObject("UI Root").AddComponent<UIRoot>();
		}
		LoadSystemData();
		LoadEnglishStrings();
		ConstElement row = GlobalResources.GLOBAL_RESOURCES.constData.FindList(GameConstants.DUNGEON_POINT_REPAIR_ITEM)[1];
		string value = row.value[0];
		row.value[0] = null;
		try
		{
			DPRepairItemMenu menu = CommonApi.CreateUi("DP_Repair_Bridge", "DPRepairMenu").GetComponent<DPRepairItemMenu>();
			UILabel message = (UILabel)typeof(DPRepairItemMenu).GetField("m_MessageLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
			Assert.Contains("Healing Potion", message.text);
			UnityEngine.Object.DestroyImmediate(menu.gameObject);
		}
		finally
		{
			row.value[0] = value;
		}
	}
}

// The rescue board (job 59) in the field: a friend request from an asker's profile (the rescue's third button) closes the
// profile, and the board shows again.
[Collection(StartField.Name)]
public class JobsRescueBoardTests(StartField field)
{
	[Fact]
	public void TheRescueBoardShowsAgainAfterAFriendRequestFromTheAskersProfile()
	{
		Assert.True(field.entered);
		long room = 0;
		ReliefSetingsResponsePacket asked = null;
		CommonApi.MissionMakeRoomStart(r => { }, 301, 4, 0, 600, "", "", FieldVsRule.QUEST, 0, 6, 1, 999);
		CommonApi.MissionListRoomStart((uid, rooms) => room = uid, 0);
		StartField.RunUntil(() => room != 0);
		NetManager.inst.ExchangePacket<ReliefSetingsResponsePacket>(r => asked = r, new ReliefSetingsRequestPacket(room, true));
		StartField.RunUntil(() => asked != null);
		bool closed = false;
		RescueBoard.Ctrl.RescueBoardController.Create(() => closed = true);
		RescueBoard.UI.RescueBoardWindow board = UnityEngine.Object.FindObjectOfType<RescueBoard.UI.RescueBoardWindow>();
		JobsTotalPointRankingTests.Click("RescueBoardWindow(Clone)/scrollBarPanel/m_BarRoot/m_BarRoot/HelpListBar(Clone)");
		JobsTotalPointRankingTests.Click("YES_NO_WINDOW_WITH_BUTTON/Button");
		JobsTotalPointRankingTests.Click("2386860719/193296176");
		JobsTotalPointRankingTests.Click("FriendInput/Btn_ON");
		// The request's notice closed (OK) ends the profile; a later notice of its answer is closed too.
		OkWindowExec notice = null;
		StartField.RunUntil(() => (notice = UnityEngine.Object.FindObjectOfType<OkWindowExec>()) != null);
		notice.OnBackKey();
		UnityEngine.EngineLoop.RunFrames(15, 1f / 30f);
		bool shown = board.gameObject.activeSelf;
		UnityEngine.Object.FindObjectOfType<OkWindowExec>()?.OnBackKey();
		asked = null;
		NetManager.inst.ExchangePacket<ReliefSetingsResponsePacket>(r => asked = r, new ReliefSetingsRequestPacket(room, false));
		StartField.RunUntil(() => asked != null);
		board.OnBackKey();
		Assert.True(shown);
		Assert.True(closed);
	}
}

// Tallyman Bo (npc 127, job 55) in the field: a dungeon's room made and entered ends his session (his manager closes,
// which GlobalProcessCaller waits for), and the slime felled in it ends the dungeon, whose result tells its points.
[Collection(StartField.Name)]
public class JobsTotalPointRankingTests(StartField field)
{
	[Fact]
	public void ADungeonEnteredClosesBosMenuAndItsResultTellsThePoints()
	{
		Assert.True(field.entered);
		bool closed = false;
		NetManager.inst.StartCoroutine(Talk(() => closed = true));
		Click("TotalPointRankingMainMenu/m_makeRoomButton");
		// The dungeon list's first bar (the Slime Cave), clicked as its list clicks it.
		StartField.RunUntil(() => UnityEngine.GameObject.Find("TotalPointRankingSelectDungeon/m_dungeonBarList") != null);
		UnityEngine.EngineLoop.RunFrames(15, 1f / 30f);
		UnityEngine.GameObject.Find("TotalPointRankingSelectDungeon/m_dungeonBarList").GetComponent<BarListManager>().BarClick(0);
		foreach (string button in new[] { "3927616386/m_createButton", "3436975689/Button_OK", "Wait Time/ButtonStart", "YESNO_Window/YesButton" })
		{
			Click(button);
		}
		Assert.True(closed);
		Assert.Equal("old_mine", field.mapScene);
		// Slash beside the slime (11,0,27): it falls, and the dungeon ends (its 10 points and the clear's 1).
		PlayerController.inst.transform.position = new UnityEngine.Vector3(11f, 0f, 25f);
		Click("MainUI/m_shortcut_button2", 0);
		string points = string.Format(StringTable.GetStringTable(StringTable.TableData.WCA_TOTAL_GET_POINT), 11);
		System.Func<string[]> shown = () => System.Array.ConvertAll(UnityEngine.Object.FindObjectOfType<TotalPointRankingResultWindow>()?.GetComponentsInChildren<UILabel>() ?? new UILabel[0], l => l.text);
		StartField.RunUntil(() => System.Array.IndexOf(shown(), points) >= 0);
		Assert.Contains(points, shown());
		// It stays over the town's load (the player at the start), and its close gives play back.
		StartField.RunUntil(() => field.mapScene == "starting_town" && !NetManager.inst.isLoginWorking);
		Click("2990032644/m_closeButton");
		StartField.RunUntil(() => !SceneManager.invalidGamePlay);
		PlayerController.inst.transform.position = UnityEngine.Vector3.zero;
	}

	// Bo's menu, the running event's (its data as the server gives it), names what each of its buttons opens.
	[Fact]
	public void BosMenuLabelsItsButtons()
	{
		Assert.True(field.entered);
		bool closed = false;
		NetManager.inst.StartCoroutine(Talk(() => closed = true));
		string[] buttons = { "m_closeButton", "m_makeRoomButton", "m_rankingButton", "m_rankingRewardButton", "m_totalPointRewardButton" };
		StartField.RunUntil(() => UnityEngine.GameObject.Find("TotalPointRankingMainMenu/m_closeButton") != null);
		string[] shown = System.Array.ConvertAll(buttons, b => UnityEngine.GameObject.Find("TotalPointRankingMainMenu/" + b).GetComponent<UITextButton>().label_text);
		Click("TotalPointRankingMainMenu/m_closeButton");
		StartField.RunUntil(() => closed);
		Assert.True(closed);
		Assert.Equal(new[] { "Close", "Make a room", "Ranking", "Ranking rewards", "Point rewards" }, shown);
	}

	static System.Collections.IEnumerator Talk(System.Action done)
	{
		NPCElement bo = GlobalResources.GLOBAL_RESOURCES.npcData.Load(127);
		yield return GlobalProcessCaller.NPCMessageTask(null, bo, PlayerController.inst.gameObject);
		done();
	}

	// A user's touch on a button once the window showing it has settled (the shortcut's at once).
	internal static void Click(string path, int settle = 15)
	{
		StartField.RunUntil(() => UnityEngine.GameObject.Find(path) != null);
		UnityEngine.EngineLoop.RunFrames(settle, 1f / 30f);
		StartField.Touch(UnityEngine.GameObject.Find(path), 0);
	}
}

// Event201509 in the plains (GAME_SERVER_EVENTS): the slime the player fells there (a Slash beside it) is counted in the
// event's result, whose window (ResultWindowDirector, as the event's timer makes it) shows the player's rank and kills.
public class JobsFieldEventTests : ServerFixture
{
	[Fact]
	public void ASlimeFelledInTheEventsFieldIsCountedInItsResult()
	{
		System.Environment.SetEnvironmentVariable("GAME_SERVER_EVENTS", "Event201509=200");
		try
		{
			LoadSystemData();
			if (GameSystemBase.uiRoot == null)
			{
				GameSystemBase.uiRoot = new UnityEngine.GameObject("UI Root").AddComponent<UIRoot>();
			}
			// The town's portal touched on another connection (its push of the field change is the client's to follow): the
			// player enters the plains here.
			LoggedIn();
			TcpSocketWrapper other = new TcpSocketWrapper();
			Assert.True(other.setupSocket("127.0.0.1", server.Port));
			ChrAddResponsePacket hero = Exchange<ChrAddResponsePacket>(other, new ChrAddRequestPacket("Hero", 0, 2, 3, 4, 5, 6, 0));
			Exchange<MobfieldInResponse>(other, new MobfieldInRequest(true, true, 1, hero.CharacterNo, 0));
			other.Write(new PortalTouchRequestPacket(0f, 0f, -10f), true);
			Exchange<ChrInfoResponsePacket>(other, new ChrInfoRequestPacket());
			other.Close();
			MobfieldInResponse plains = null;
			net.ExchangePacket<MobfieldInResponse>(r => plains = r, new MobfieldInRequest(true, true, 1, hero.CharacterNo, 0));
			RunUntil(() => plains != null);
			Assert.True(plains.ExistEvent201509);
			net.SendInvokeSkill(1, 3f, 0f, -11f, 3f, 0f, -11f, false, UnityEngine.Vector3.forward);
			Event201509GetResultResponse result = null;
			CommonApi.Event201509GetResultStart(r => result = r);
			RunUntil(() => result != null);
			Event201509.ResultWindow window = new Event201509.ResultWindowDirector().CreateWindow(new Event201509.ResultWindowBuilderInEvent201509GetResultResponse(result));
			string[] shown = System.Array.ConvertAll(window.GetComponentsInChildren<UILabel>(), l => l.text);
			Assert.Contains("1", shown);
			Assert.Contains(string.Format(StringTable.GetStringTable(StringTable.TableData.EVENT201509_KILL), 1), shown);
			// Left open, the window would take the back key meant for a later test's window.
			UnityEngine.Object.Destroy(window.gameObject);
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("GAME_SERVER_EVENTS", null);
		}
	}
}
