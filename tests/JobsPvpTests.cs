using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 46-53: free PvP rooms, rankings, the official tournament, league, technical battle, WvW entry and
// battle, and siege.
public class JobsPvpTests : ServerFixture
{
	// A free room made in the lobby (as PvRoomCreateWindow.ClickCreate makes it) is listed for the others to join,
	// with the player's own room named and the player waiting in it, as PvRoomWindowManager reads the list.
	[Fact]
	public void AFreeRoomMadeIsListedWithThePlayersRoom()
	{
		ServerApiResult? made = null;
		CommonApi.PvpMakeRoomStart(r => made = r, 500, 2, 180, 1800, "", "", FieldVsRule.PVP, 1, 1, 1, 100, false, PvRuleElement.TeamType.INDIVIDUAL, false, 0, 8, "Duel");
		RunUntil(() => made != null);
		long current = 0;
		PvpRoomInfo[] rooms = null;
		CommonApi.PvpListRoomStart((id, list) => { current = id; rooms = list; }, 0, PvRuleElement.TeamType.NONE, false);
		RunUntil(() => rooms != null);
		PvpRoomInfo room = Assert.Single(rooms);
		Assert.Equal(current, room.room_uid);
		Assert.Equal((500, 2, 1, PvRuleElement.TeamType.INDIVIDUAL), (room.map_no, room.maximum_join, room.current_join, room.teamType));
	}

	// A fight in a free room scores for its own player: the other player makes a duel and this one joins it (reserves, then
	// enters it, the command CommonApi.PvpEnterMap sends on the join question's yes, its answer taken), and a skill
	// of this one's that reaches the other gives the point to the member the player's own character info numbers (as
	// the result window finds itself, PvBtlRoyalResultDetail) and none to the other; the PvP ranking ranks them by it.
	[Fact]
	public void AFreeRoomsHitScoresForItsOwnPlayer()
	{
		Veteran();
		ChrInfoResponsePacket me = null;
		net.ExchangePacket<ChrInfoResponsePacket>(r => me = r, new ChrInfoRequestPacket());
		TcpSocketWrapper other = new TcpSocketWrapper();
		Assert.True(other.setupSocket("127.0.0.1", server.Port));
		ChrAddResponsePacket bee = Exchange<ChrAddResponsePacket>(other, new ChrAddRequestPacket("Bee", 0, 2, 3, 4, 5, 6, 0));
		Exchange<MobfieldInResponse>(other, new MobfieldInRequest(true, true, 1, bee.CharacterNo, 0));
		Exchange<PvpMakeRoomResponsePacket>(other, new PvpMakeRoomRequestPacket(500, 2, 180, 1800, "", "", FieldVsRule.PVP, 1, PvpRoomMode.Normal, 1, 1, 100, false, PvRuleElement.TeamType.INDIVIDUAL, false, 0, 8, "Duel", false, 0));
		PvpRoomInfo[] rooms = null;
		CommonApi.PvpListRoomStart((id, list) => rooms = list, 0, PvRuleElement.TeamType.NONE, false);
		RunUntil(() => me != null && rooms != null);
		ServerApiResult? joined = null;
		CommonApi.PvpReserveStart(r => joined = r, Assert.Single(rooms).room_uid);
		RunUntil(() => joined != null);
		bool entered = false;
		GameCommandApi.CallCommand(a => entered = true, GameCommandApi.RequestCommands.EnterOtherBattleMap, 2100000000 + (int)rooms[0].room_uid);
		RunUntil(() => entered);
		net.SendPacket(new CastSpellRequestPacket(5001, Vector3.zero, Vector3.zero, false), true);
		PvpRoomPalyerInfo[] players = null;
		CommonApi.PvpGetRoomPlayerDetailStart(p => players = p);
		RunUntil(() => players != null);
		other.Close();
		Assert.Equal((1, 0), (Array.Find(players, p => p.character_no == me.inPlayerNo).score, Array.Find(players, p => p.character_no == bee.CharacterNo).score));
		// The ranking (PvRanking's overall list, and the player's own score under it) ranks the two by those points.
		PvpTotalRanking[] ranking = null;
		int score = -1;
		CommonApi.PvpGetTotalRankingStart(r => ranking = r, PvpTotalRankingCorse.TOTAL, 0, GameConstants.FEATURE_ID_NOVICE);
		CommonApi.GetPvpScoreStart(s => score = s);
		RunUntil(() => ranking != null && score >= 0);
		Assert.Equal(new[] { ("Vet", 1, 1), ("Bee", 0, 2) }, ranking.Select(r => (r.name, r.pvp_point, r.rankingRank)));
		Assert.Equal(1, score);
	}


	// A team made at the tournament's entry (OfficialPvMenu.OfficialPvEntryExec) is listed in another player's team
	// search (OfficialPvTeamSearchWindow, its bars made of OPvPGetCallForJob's teams), under the name sent; that
	// player's application to it (OfficialPvJoinFormalitiesWindow.TeamApplyExec) is taken, a second refused; its members
	// (SetTeamMemberInfos) are that team's. The player's own team: another player applies, is let in
	// (OfficialPvTeamInfoWindow.ReqruitApplyReplyExec) and removed (OfficialPvProfileWindow.ForcedLeaveExec), and
	// the members (UpdateTeamMemberInfos) and their count (UpdateTeamStatus) are the leader's alone again.
	[Fact]
	public void AnOfficialTeamMadeIsListedForAnotherToApplyTo()
	{
		ServerApiResult? result = null;
		CommonApi.MakeOfficialPvPTeam(r => result = r, "Team", 1);
		RunUntil(() => result != null);
		Veteran();
		OfficialPvpTeamdata[] teams = null;
		CommonApi.OPvPGetCallForJob(t => teams = t, 1);
		RunUntil(() => teams != null);
		OfficialPvpTeamdata team = Assert.Single(teams);
		Assert.Equal("Team", team.team_name);
		ServerApiResult? first = null, again = null;
		CommonApi.OPvPApplication(r => first = r, team.team_no, 1);
		RunUntil(() => first != null);
		CommonApi.OPvPApplication(r => again = r, team.team_no, 1);
		RunUntil(() => again != null);
		Assert.Equal((ServerApiResult.Success, ServerApiResult.NOT_SET_TEAM_YET), (first.Value, again.Value));
		OfficialPvPteamMemberData[] members = null;
		CommonApi.OPvPGetMemberinfo(m => members = m, 1, team.team_no);
		RunUntil(() => members != null);
		Assert.Equal(team.leader_no, Assert.Single(members).char_no);
		CommonApi.MakeOfficialPvPTeam(r => result = r, "Vets", 1);
		OfficialPvpTeamdata mine = default;
		CommonApi.OPvPGetTeamInfo(t => mine = t, 1, -1);
		RunUntil(() => mine.team_no > 0);
		TcpSocketWrapper other = new TcpSocketWrapper();
		Assert.True(other.setupSocket("127.0.0.1", server.Port));
		ChrAddResponsePacket bee = Exchange<ChrAddResponsePacket>(other, new ChrAddRequestPacket("Bee", 0, 2, 3, 4, 5, 6, 0));
		Exchange<MobfieldInResponse>(other, new MobfieldInRequest(true, true, 1, bee.CharacterNo, 0));
		Exchange<OPvPAppResponse>(other, new OPvPAppRequest(mine.team_no, 1));
		ServerApiResult? letIn = null, removed = null;
		CommonApi.OPvPAppResSend(r => letIn = r, bee.CharacterNo, 1, 1);
		CommonApi.OPvPForcedSecession(r => removed = r, "Vets", bee.CharacterNo, "Bee", 1);
		members = null;
		OfficialPvpTeamdata? after = null;
		CommonApi.OPvPGetMemberinfo(m => members = m, 1);
		CommonApi.OPvPGetTeamInfo(t => after = t, 1, -1);
		RunUntil(() => letIn != null && removed != null && members != null && after != null);
		other.Close();
		Assert.Equal((ServerApiResult.Success, ServerApiResult.OPvPSecessionResult_Ok), (letIn.Value, removed.Value));
		Assert.Equal(new[] { "Vet" }, members.Select(m => m.charName));
		Assert.Equal(1, after.Value.member_num);
	}

	// A league entry (LeagueMenuWindow.EntryStartTask) waits for a match: the wait the match dialog counts down;
	// cancelled (LeagueMatchDialog.EntryCancel) and entered again, it waits anew rather than meeting its old entry.
	[Fact]
	public void LeagueEntryWaitsForAMatch()
	{
		LeagueEntryResponse reply = null;
		CommonApi.LeagueEntryStart(r => reply = r, 1);
		RunUntil(() => reply != null);
		Assert.Equal(ServerApiResult.Success, reply.result);
		LeagueEntryCancelResponse cancel = null;
		CommonApi.LeagueEntryCancelStart(r => cancel = r);
		RunUntil(() => cancel != null);
		reply = null;
		CommonApi.LeagueEntryStart(r => reply = r, 1);
		RunUntil(() => reply != null);
		LeagueMatchingInfoResponse matching = null;
		CommonApi.LeagueGetMatchingInfoStart(r => matching = r);
		RunUntil(() => matching != null);
		Assert.True(matching.waitDuration_sec > 0);
	}

	// A league match (Bee enters, then the player: the match starts, Bee listed first, and the match dialog's matching info
	// finds no entry waiting, which closes it: LeagueMatchDialog.UpdateMatchStatus) gives, once its minute is over, each
	// side the points of its result as its result window reads them (LeagueBattleResultDetail: the player details, then the
	// league status): the player's hit on Bee wins it +1, Bee loses -1; the totals kept: the player's 1, Bee's none; the
	// record the league menu reads (LeagueMenuWindow.UpdateLeagueStatus): the player's one win, Bee's one loss, one match each.
	[Fact]
	public void ALeagueMatchGivesEachSideThePointsOfItsResult()
	{
		Veteran();
		TcpSocketWrapper other = new TcpSocketWrapper();
		Assert.True(other.setupSocket("127.0.0.1", server.Port));
		ChrAddResponsePacket bee = Exchange<ChrAddResponsePacket>(other, new ChrAddRequestPacket("Bee", 0, 2, 3, 4, 5, 6, 0));
		Exchange<MobfieldInResponse>(other, new MobfieldInRequest(true, true, 1, bee.CharacterNo, 0));
		Exchange<LeagueEntryResponse>(other, new LeagueEntryRequest(1));
		LeagueEntryResponse entry = null;
		CommonApi.LeagueEntryStart(r => entry = r, 1);
		RunUntil(() => entry != null);
		LeagueMatchingInfoResponse matching = null;
		CommonApi.LeagueGetMatchingInfoStart(r => matching = r);
		RunUntil(() => matching != null);
		net.SendPacket(new CastSpellRequestPacket(5001, Vector3.zero, Vector3.zero, false), true);
		PvpRoomPalyerInfo[] players = null;
		for (System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew(); watch.Elapsed.TotalSeconds < 75 && (players == null || players[0].leagueExtention.getTotalLP == 0);)
		{
			System.Threading.Thread.Sleep(2000);
			players = null;
			CommonApi.PvpGetRoomPlayerDetailStart(p => players = p);
			RunUntil(() => players != null);
		}
		LeagueStatusGetResponse status = null;
		CommonApi.LeagueStatusGetStart(r => status = r);
		RunUntil(() => status != null);
		LeagueStatusGetResponse beeStatus = Exchange<LeagueStatusGetResponse>(other, new LeagueStatusGetRequest(-1));
		LeagueResultGetResponse record = null;
		CommonApi.LeagueResultGetStart(r => record = r);
		RunUntil(() => record != null);
		LeagueResultGetResponse beeRecord = Exchange<LeagueResultGetResponse>(other, new LeagueResultGetRequest(-1));
		other.Close();
		Assert.Equal(new[] { ("Bee", -1, -1), ("Vet", 1, 1) }, players.Select(p => (p.name, p.leagueExtention.getBaseLP, p.leagueExtention.getTotalLP)));
		Assert.Equal((1, 0), (status.rank_point, beeStatus.rank_point));
		Assert.Equal(ServerApiResult._434_NO_KOUMA_DATA, matching.result);
		Assert.Equal(new[] { (1, 0, 0, 1), (0, 1, 0, 1) }, new[] { record, beeRecord }.Select(r => (r.rankMatchSeasonWin, r.rankMatchSeasonLose, r.rankMatchSeasonDraw, r.rankMatchSeasonTotalPlay)));
	}

	// A trial's room made (TechBattleManager) is played on a room field, whose details the map entry fetches
	// (NetManager.StartLoginInternal.cs), in the mode that makes its TechBattleRoomController.
	[Fact]
	public void ATechnicalBattleRoomMadeIsPlayedByItsController()
	{
		LoadSystemData();
		TechnicalBattleElement trial = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find(1);
		ServerApiResult? made = null;
		CommonApi.TechnicalBattleMakeRoomStart(r => made = r, trial.map_no, 1, trial.limit_time, 1800, "", "", trial.id, 1, 100, false, false, 0, 0, 0);
		RunUntil(() => made != null);
		PvpRoomDetailInfo? detail = null;
		CommonApi.PvpGetRoomDetailStart(d => detail = d);
		RunUntil(() => detail != null);
		Assert.Equal(FieldVsRule.Pvp, GlobalResources.GLOBAL_RESOURCES.fieldData.find(detail.Value.map_no).field_rule);
		Assert.Equal(PvpRoomMode.TechBattle, detail.Value.roomMode);
	}

	// The WvW menu's occupation map (WvWMenu.FieldInfoAcquisition, for OccupationWindow's icons and an area's details)
	// holds each area's force from the server's area info: the town held by blue (2), the plains by red (1).
	[Fact]
	public void TheWvWMenusAreasHoldTheirForces()
	{
		var areas = new WvWMenu.FieldInfoAcquisition();
		bool done = false;
		areas.UpdateStart(() => done = true);
		RunUntil(() => done);
		Assert.Equal((2, 1), (areas.GetFieldInfo(100).force_no, areas.GetFieldInfo(200).force_no));
	}

	// The world war console (WvWObjectConsoleWindow.OnClickTask at Console Ward Oz) heals its object with the crystals
	// chosen, then reloads the object's menu info: its life has risen by them (SelectBar_Set's heal limit, the life
	// missing, shrinks).
	[Fact]
	public void TheWvWConsolesHealRaisesItsObjectsLife()
	{
		WvWObjectMenuInfoGetResponsePacket before = null, after = null;
		CommonApi.WvWObjectMenuInfoGetStart(r => before = r);
		RunUntil(() => before != null);
		ServerApiResult? healed = null;
		CommonApi.WvWObjectHealStart(r => healed = r, 134, 3);
		RunUntil(() => healed != null);
		CommonApi.WvWObjectMenuInfoGetStart(r => after = r);
		RunUntil(() => after != null);
		Assert.Equal(ServerApiResult.Success, healed);
		Assert.Equal(before.info.hp + 3, after.info.hp);
	}

	// A guild's master founds an alliance (SiegeMenuWindowManager.MakeAllianceTask); the captain then finds the guild
	// in it (GetAllianceNames) and lists the table's forts, none held yet (SiegeMenuWindow).
	[Fact]
	public void AnAllianceFoundedByAGuildsMasterHoldsItsGuildAndTheFortsAreListed()
	{
		ServerApiResult? made = null, founded = null;
		CommonApi.MakeGuildStart(r => made = r, "Knights", 100);
		RunUntil(() => made != null);
		CommonApi.SiegeMakeAlliance(r => founded = r);
		RunUntil(() => founded != null);
		AllianceData[] guilds = null;
		CommonApi.SiegeGetAllianceGuild(r => guilds = r, 0);
		RunUntil(() => guilds != null);
		SiegeFortSimpleInfo[] forts = null;
		CommonApi.FortInfoListingStart(r => forts = r);
		RunUntil(() => forts != null);
		Assert.Equal(ServerApiResult.Success, founded);
		AllianceData guild = Assert.Single(guilds);
		Assert.Equal("Knights", guild.guild_name);
		Assert.True(guild.alli_no > 0);
		Assert.Equal(new[] { 1, 2 }, Array.ConvertAll(forts, f => f.fort_no));
		Assert.All(forts, f => Assert.Equal(0, f.owner_allience_no));
	}
}

// Quartermaster Vy (PvPPresetManager) in a WvW session (gbl_WvWTime): the preset chosen and confirmed is copied, and on
// the server's success the client logs into the WvW server: the character list is read again, the character of the
// preset's job (the Warrior's, whose skills are the start's), and play comes back.
[Collection(StartField.Name)]
public class JobsPvpPresetTests
{
	public JobsPvpPresetTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void WorldOverCopyLogsIntoTheWvWServer()
	{
		bool done = false;
		NetManager.inst.StartCoroutine(Flow(() => done = true));
		StartField.RunUntil(() => Click("OkErrorWindow/Button_OK"));
		PresetMode mode = null;
		StartField.RunUntil(() => (mode = UnityEngine.Object.FindObjectOfType<PresetMode>()) != null && mode.selectedPreset != null);
		PresetPvPElement chosen = GlobalResources.GLOBAL_RESOURCES.presetPvPData.presetList[0];
		// A touch on the second preset's bar, then on the first's (as NGUI's camera meets the bar's collider).
		foreach (PresetPvPElement preset in new[] { GlobalResources.GLOBAL_RESOURCES.presetPvPData.presetList[1], chosen })
		{
			Input.pointerObject = UnityEngine.Object.FindObjectsOfType<PresetSelectBar>().First(b => b.GetComponentsInChildren<UILabel>().Any(l => l.text == preset.preset_name)).gameObject;
			StartField.RunUntil(() => { Input.SetKey("mouse 0", !Input.GetKey("mouse 0")); return mode.selectedPreset == preset; });
			Input.SetKey("mouse 0", false);
			Assert.Same(preset, mode.selectedPreset);
		}
		StartField.RunUntil(() => { Click("2790573353(Clone)/_buttonPanel/_okayButton"); return !mode; });
		CharacterSelectWindow.m_ChrListResPacket = null;
		YesNoExec confirm = null;
		StartField.RunUntil(() => (confirm = UnityEngine.Object.FindObjectOfType<YesNoExec>()) != null);
		confirm.OnChildClick(confirm.transform.Find("YesButton").gameObject);
		StartField.RunUntil(() => done && CharacterSelectWindow.m_ChrListResPacket != null && !SceneManager.invalidGamePlay && !NetManager.inst.isLoginWorking);
		Assert.True(done);
		Assert.Contains(CharacterSelectWindow.m_ChrListResPacket.inCharaInfo, c => c.inJobNo == chosen.job_id);
		Assert.False(SceneManager.invalidGamePlay);
	}

	static IEnumerator Flow(Action done)
	{
		yield return PresetPvP.PvPPresetManager.Exec(GlobalResources.GLOBAL_RESOURCES.npcData.Load(124));
		done();
	}

	static bool Click(string path)
	{
		GameObject go = GameObject.Find(path);
		go?.SendMessage("OnClick");
		return go != null;
	}
}

// The world war's console and armsmith menus in the field.
[Collection(StartField.Name)]
public class JobsPvpConsoleTests
{
	public JobsPvpConsoleTests(StartField field)
	{
		Assert.True(field.entered);
	}

	// The world war console (WvWConsole.MainWindow2, as Console Ward Oz opens it): its bars (WvWObjectConsoleBar) show the
	// time left to the next charge only while one waits; the heal and the charge never made show none.
	[Fact]
	public void TheWvWConsolesBarsShowNoChargeTimeBeforeACharge()
	{
		WvWConsole.MainWindow2 console = WvWConsole.MainWindow2.Create(134);
		WvWObjectConsoleBar[] bars = null;
		StartField.RunUntil(() => (bars = console.GetComponentsInChildren<WvWObjectConsoleBar>()).Length == 2);
		string[] shown = Array.ConvertAll(bars, b => b.PriceLabel.text);
		console.OnBackKey();
		StartField.RunUntil(() => !console);
		Assert.Equal(new[] { "", "" }, shown);
	}

	// Armsmith Rook's weapon menu (WvWBuildWeaponMenu, as he opens it): a weapon chosen while its preview shows, Catapult
	// (after the first, Ballista), is the one whose details show when the details come back.
	[Fact]
	public void TheArmsmithsDetailsShowTheWeaponChosenInThePreview()
	{
		bool done = false;
		NetManager.inst.StartCoroutine(ServerFixture.Then(WvWBuildWeapon.WvWBuildWeaponExec.BuildExec(146), () => done = true));
		WvWBuildWeapon.WvWBuildWeaponMenu menu = null;
		StartField.RunUntil(() => (menu = UnityEngine.Object.FindObjectOfType<WvWBuildWeapon.WvWBuildWeaponMenu>()) != null && menu.GetComponentsInChildren<WvWObjectConsoleBar>().Length == 3);
		UILabel name = (UILabel)typeof(WvWBuildWeapon.WvWBuildWeaponMenu).GetField("selectedWeaponNameLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
		StartField.RunUntil(() => name.text == "Ballista");
		menu.transform.Find("ButtonPrev").SendMessage("OnClick");
		StartField.RunUntil(() => !menu.transform.Find("detailRoot").gameObject.activeSelf);
		menu.GetComponentsInChildren<WvWObjectConsoleBar>()[1].SendMessage("OnClick");
		menu.transform.Find("ButtonDetail").SendMessage("OnClick");
		StartField.RunUntil(() => menu.transform.Find("detailRoot").gameObject.activeSelf);
		string shown = name.text;
		menu.transform.Find("ButtonClose").SendMessage("OnClick");
		StartField.RunUntil(() => done);
		Assert.Equal("Catapult", shown);
	}

	// A guild tournament's ranking (OfficialPvRankingWindow, Guild type) ranks guilds: a row clicked shows that guild's
	// members (OfficialPvRankingTeamInfoWindow.SetGuildMenbers), not those of a team of the guild's number.
	[Fact]
	public void AGuildTournamentsRankingRowShowsItsGuildsMembers()
	{
		TcpSocketWrapper gil = ServerFixture.OtherPlayerInField("Gil", out int gilNo);
		ServerFixture.Exchange<GuildCreateRespons>(gil, new GuildCreateRequest("Lancers", 0));
		GuildInfoGetRespons guild = ServerFixture.Exchange<GuildInfoGetRespons>(gil, new GuildInfoGetRequest(0, true, false, false));
		gil.Close();
		OfficialPvElement tournament = new OfficialPvElement { tournament_no = 1, tournament_type = OfficialPvElement.TournamentType.Guild };
		OfficialPvRankingWindow ranking = OfficialPvRankingWindow.Create(_ => { }, tournament, false, false, 0);
		EngineLoop.RunFrames(5, 1f / 30f);
		StartField.RunUntil(() => ConnectingDialogBase.Inst == null);
		GvgRankingBar row = ranking.GetComponentsInChildren<GvgRankingBar>(true)[0];
		row.RankInfo = new PvpTotalRanking { character_no = guild.info.guild_no, name = "Lancers" };
		row.gameObject.SetActive(true);
		row.SendMessage("OnClick");
		// A request sent after the click is answered after what the click asked.
		GuildInfo? after = null;
		CommonApi.GetGuildInfoStart((g, m) => after = g, 0, false);
		StartField.RunUntil(() => after != null);
		EngineLoop.RunFrames(5, 1f / 30f);
		OfficialPvRankingTeamInfoWindow team = UnityEngine.Object.FindObjectOfType<OfficialPvRankingTeamInfoWindow>();
		int[] shown = Array.ConvertAll(team.GetComponentsInChildren<TimeAttackJoinPlayerBar>(), b => b.PlayerNo);
		ranking.OnBackKey();

		Assert.Equal(new[] { gilNo }, shown);
	}
}
