// Stands in for the game server's PvP rooms: a free PvP room plays one against one, in teams or each for oneself
// (by its team type); who makes or joins it waits in the lobby until it is full or its wait time (counted down in
// the room's details) is over, checked at each request, and then all its members are sent to the room's map. Its
// members stand in teams by its team type (the first to come leads its team); once its time is over its details
// say it finished (a member asking hears it), and its members' details give the result: the points and kills its
// members' hits on the other side scored (PvpHit); the PvP ranking ranks by them the characters that played such rooms. Another room (a dungeon's) starts when its maker forces the start.
// The room list lists the rooms of the mode asked for (a free room's when a normal room is asked for) that still wait
// for players. The total point ranking ranks the characters that took part in the running event (of the event table,
// found through its rooms) by the points they hold, which its dungeons give (fought in the Slime Cave); a dungeon's
// result tells its points. A finished league match gives each member its team's score beyond the other's as league points,
// added to its total, and counts as a win, loss or draw in its league record. The world war console's object is healed
// with the crystals (money) spent on it, and charged for crystals. A defense room plays on the Town Gate (field 501).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>The field a defense room plays on (the client asks for none: map 0).</summary>
		private const int defenseField = 501;

		/// <summary>A free room (made as a normal room) plays one against one, in teams, or each for oneself.</summary>
		private static PvpRoomMode FreeRoomMode(PvRuleElement.TeamType teamType)
		{
			return teamType == PvRuleElement.TeamType.INDIVIDUAL ? PvpRoomMode.Pv : teamType == PvRuleElement.TeamType.TEAM ? PvpRoomMode.PvTeam : PvpRoomMode.PvFree;
		}

		private static bool IsFreeRoom(PvpRoomDetailInfo room)
		{
			return room.roomMode == PvpRoomMode.Pv || room.roomMode == PvpRoomMode.PvTeam || room.roomMode == PvpRoomMode.PvFree;
		}

		/// <summary>Puts the character in the waiting room; the room starts once full.</summary>
		private void Wait(PvpRoomDetailInfo room)
		{
			Enter(room);
			StartDueRoom();
		}

		/// <summary>Puts the character in the waiting room, to start (once full) at the next request's end.</summary>
		private void Enter(PvpRoomDetailInfo room)
		{
			Me.roomUid = room.room_uid;
			List<Accounts.Character> members;
			if (!accounts.roomMembers.TryGetValue(room.room_uid, out members))
			{
				accounts.roomMembers[room.room_uid] = members = new List<Accounts.Character>();
				accounts.roomStarts[room.room_uid] = DateTime.UtcNow.AddSeconds(room.waitTime_sec);
			}
			members.Add(Me);
			AddPlayer(room.room_uid);
			if (members.Count >= room.maximum_join)
			{
				accounts.roomStarts[room.room_uid] = DateTime.UtcNow;
			}
		}

		/// <summary>Lists the character among the room's players, on its team (the first to come leads it).</summary>
		private void AddPlayer(long roomUid)
		{
			int at = accounts.rooms.FindIndex(r => r.room_uid == roomUid);
			PvpRoomDetailInfo room = accounts.rooms[at];
			GameConstants.TeamType team = TeamOf(room.TeamType, room.playerInfoS.Length);
			room.playerInfoS = room.playerInfoS.Append(new PvpRoomPalyerInfo { character_no = Me.No, name = Me.Name, base_lv = Me.info.inLv, team_type = team }).ToArray();
			if (Array.FindIndex(room.teamInfoS, t => t.team_type == team) < 0)
			{
				room.teamInfoS = room.teamInfoS.Append(new PvpRoomTeamInfo { team_type = team, leader_character_no = Me.No }).ToArray();
			}
			accounts.rooms[at] = room;
		}

		/// <summary>Sends the character to the map of the room it is in (a room's map number is 2100000000 plus its id); who enters a
		/// free room still waiting (its joiner, once it answered yes) waits in it, the room starting by itself.</summary>
		private void EnterRoomMap(string map)
		{
			long uid;
			int at = long.TryParse(map, out uid) ? accounts.rooms.FindIndex(r => r.room_uid == uid - 2100000000L) : -1;
			if (at >= 0 && !IsFreeRoom(accounts.rooms[at]) && Me.roomUid == accounts.rooms[at].room_uid)
			{
				Me.destination = accounts.rooms[at].map_no;
				Send(new MobfieldChangeResponsePacket { mapNo = Me.destination });
			}
			else if (at >= 0 && Me.roomUid != accounts.rooms[at].room_uid && accounts.roomMembers.ContainsKey(accounts.rooms[at].room_uid))
			{
				Wait(accounts.rooms[at]);
			}
		}

		/// <summary>
		/// A league entry waits in the league's waiting room (a team match of two, made when none waits), which starts
		/// once the second entrant comes; the match's details and result are a free room's.
		/// </summary>
		private void EnterLeague()
		{
			int at = accounts.rooms.FindIndex(r => r.roomMode == PvpRoomMode.PvTeam && r.any_master_id == leagueMatch && accounts.roomMembers.ContainsKey(r.room_uid));
			PvpRoomDetailInfo room = at >= 0 ? accounts.rooms[at] : new PvpRoomDetailInfo
			{
				room_uid = accounts.NextSerial(), roomMode = PvpRoomMode.PvTeam, rule = FieldVsRule.PVP, TeamType = PvRuleElement.TeamType.TEAM,
				any_master_id = leagueMatch, map_no = leagueMap, maximum_join = 2, waitTime_sec = leagueWait, duration_sec = leagueTime,
				winTeamIndex = -1, playerInfoS = new PvpRoomPalyerInfo[0], teamInfoS = new PvpRoomTeamInfo[0]
			};
			if (at < 0)
			{
				accounts.rooms.Add(room);
			}
			Enter(room);
		}

		/// <summary>In a team room members stand in two teams by turns; in another each stands on its own side (two sides by turns).</summary>
		private static GameConstants.TeamType TeamOf(PvRuleElement.TeamType teamType, int order)
		{
			if (teamType == PvRuleElement.TeamType.TEAM)
			{
				return order % 2 == 0 ? GameConstants.TeamType.Red : GameConstants.TeamType.Blue;
			}
			return order % 2 == 0 ? GameConstants.TeamType.Team1P : GameConstants.TeamType.Team2P;
		}

		/// <summary>
		/// Counts the character's room down; once it starts, sends its members to its map; then counts its play time
		/// (a wait below zero: the time played) until it is over and the room finished.
		/// </summary>
		private void StartDueRoom()
		{
			DateTime start;
			int at = accounts.rooms.FindIndex(r => r.room_uid == Me.roomUid);
			if (at < 0 || !accounts.roomStarts.TryGetValue(Me.roomUid, out start))
			{
				return;
			}
			PvpRoomDetailInfo room = CountedDown(accounts.rooms[at]);
			if (!room.finished && room.waitTime_sec + room.duration_sec <= 0)
			{
				room.finished = true;
				Send(new PvpNotifyResponsePacket { type = PvpNotifyType.FINISH });
			}
			accounts.rooms[at] = room;
			if (room.waitTime_sec > 0 || !accounts.roomMembers.ContainsKey(room.room_uid))
			{
				return;
			}
			room.waitTime_sec = 0;
			accounts.rooms[at] = room;
			foreach (Accounts.Character member in accounts.roomMembers[room.room_uid])
			{
				accounts.roomMoves.Enqueue(new KeyValuePair<Accounts.Character, int>(member, room.map_no));
			}
			accounts.roomMembers.Remove(room.room_uid);
			MoveNextMember();
		}

		/// <summary>The room with its wait as of now, from its start where it has one (the room's detail answers it so, before the
		/// pushes' StartDueRoom keeps it).</summary>
		private PvpRoomDetailInfo CountedDown(PvpRoomDetailInfo room)
		{
			DateTime start;
			room.waitTime_sec = accounts.roomStarts.TryGetValue(room.room_uid, out start) ? (int)Math.Ceiling((start - DateTime.UtcNow).TotalSeconds) : room.waitTime_sec;
			return room;
		}

		/// <summary>Sends the next started room's members in the field to the room's map, once the one sent before has entered it
		/// (a league entrant's matching ended first).</summary>
		private void MoveNextMember()
		{
			while (accounts.roomMoves.Count > 0 && (accounts.roomMoving == null || accounts.roomMoving.destination == 0))
			{
				KeyValuePair<Accounts.Character, int> move = accounts.roomMoves.Dequeue();
				if (move.Key.session != null)
				{
					accounts.roomMoving = move.Key;
					move.Key.destination = move.Value;
					// A league entrant's matching ends (the client's command of it closes its match dialog) before the move,
					// which drops the connection: a matching check sent then would wait for ever.
					if (accounts.rooms.Find(r => r.room_uid == move.Key.roomUid).any_master_id == leagueMatch)
					{
						move.Key.session.Send(new CommandPacket { command = "259561881", all_args = "" });
					}
					move.Key.session.Send(new MobfieldChangeResponsePacket { mapNo = move.Value });
				}
			}
		}

		/// <summary>The points a hit on another team's member scores for its user and its user's team.</summary>
		private const int hitPoints = 1;

		/// <summary>
		/// A skill used in a started free room (a league's too) hits the nearest standing member of another team within reach (where it last
		/// stood): its user and its user's team score its points, and the hit that fells it (a life of two hits) counts a
		/// kill for them and a death for it. False when it hits no member.
		/// </summary>
		private bool PvpHit(SkillUseRequestPacket skill)
		{
			standing = skill.position;
			PvpRoomDetailInfo room = accounts.rooms.Find(r => r.room_uid == Me.roomUid);
			int mine = IsFreeRoom(room) && PlayingRoomMap(Me) != 0 ? Array.FindIndex(room.playerInfoS, p => p.character_no == Me.No) : -1;
			if (mine < 0)
			{
				return false;
			}
			Accounts.Character hit = accounts.Online().Where(c => c.roomUid == room.room_uid && c.info.inFieldNo == Me.info.inFieldNo && c.hits < fatalHits
				&& Array.Exists(room.playerInfoS, p => p.character_no == c.No && p.team_type != room.playerInfoS[mine].team_type)
				&& UnityEngine.Vector3.Distance(c.session.standing, skill.position) <= reach).OrderBy(c => UnityEngine.Vector3.Distance(c.session.standing, skill.position)).FirstOrDefault();
			if (hit == null)
			{
				return false;
			}
			hit.hits++;
			int felled = hit.hits >= fatalHits ? 1 : 0, theirs = Array.FindIndex(room.playerInfoS, p => p.character_no == hit.No);
			int team = Array.FindIndex(room.teamInfoS, t => t.team_type == room.playerInfoS[mine].team_type);
			int hitTeam = Array.FindIndex(room.teamInfoS, t => t.team_type == room.playerInfoS[theirs].team_type);
			room.playerInfoS[mine].score += hitPoints;
			room.playerInfoS[mine].all_kill_count += felled;
			room.playerInfoS[theirs].all_dead_count += felled;
			room.teamInfoS[team].score += hitPoints;
			room.teamInfoS[team].all_kill_count += felled;
			room.teamInfoS[hitTeam].all_dead_count += felled;
			HitSkillResponsePacket struck = new HitSkillResponsePacket { inHitSeatNumber = hit.Seat, res_owner_seat_no = Me.Seat, inDamage = 1, inHitHpPercent = HpPercent(hit), viewDamage = true };
			Send(struck);
			hit.session.Send(struck);
			return true;
		}

		/// <summary>The map of the started, unfinished room the character is in (where a fallen member stands up again), else 0.</summary>
		private int PlayingRoomMap(Accounts.Character member)
		{
			PvpRoomDetailInfo room = accounts.rooms.Find(r => r.room_uid == member.roomUid);
			DateTime start;
			return room.room_uid != 0 && !room.finished && accounts.roomStarts.TryGetValue(room.room_uid, out start) && start <= DateTime.UtcNow ? room.map_no : 0;
		}

		/// <summary>The league match's mark (its rooms' master id), its map (the arena), its wait for a second entrant and its play time.</summary>
		private const int leagueMatch = -1, leagueMap = 500, leagueWait = 300, leagueTime = 60;
		/// <summary>The league points each character holds: its matches' points added up, never below none.</summary>
		private static readonly ConditionalWeakTable<Accounts.Character, StrongBox<int>> leaguePoints = new ConditionalWeakTable<Accounts.Character, StrongBox<int>>();

		/// <summary>Each character's league record: its matches won, lost and drawn (the stand-in runs one season).</summary>
		private static readonly ConditionalWeakTable<Accounts.Character, int[]> leagueRecords = new ConditionalWeakTable<Accounts.Character, int[]>();

		/// <summary>
		/// Settles a finished league match once (its winning team then stands in it): each member's points are its team's score
		/// beyond the other team's (a loss: below it), no bonus, added to the member's total, and the match counts in its record
		/// (won, lost or drawn) when it first gets them; a draw gives none and stays unsettled.
		/// </summary>
		private void SettleLeague(int at)
		{
			PvpRoomDetailInfo room = accounts.rooms[at];
			room.winTeamIndex = Array.FindIndex(room.teamInfoS, t => room.teamInfoS.All(o => o.team_type == t.team_type || o.score < t.score));
			for (int i = 0; i < room.playerInfoS.Length; i++)
			{
				int own = room.teamInfoS.Where(t => t.team_type == room.playerInfoS[i].team_type).Sum(t => t.score);
				int gained = own - room.teamInfoS.Where(t => t.team_type != room.playerInfoS[i].team_type).Sum(t => t.score);
				Accounts.Character member = accounts.Find(room.playerInfoS[i].character_no);
				int[] record = member != null ? leagueRecords.GetValue(member, c => new int[3]) : new int[3];
				record[room.winTeamIndex < 0 ? 2 : room.teamInfoS[room.winTeamIndex].team_type == room.playerInfoS[i].team_type ? 0 : 1] += room.playerInfoS[i].leagueExtention.personNumBonus == 0f ? 1 : 0;
				room.playerInfoS[i].leagueExtention = new PvpRoomPalyerInfo.LeagueExtention { getBaseLP = gained, getTotalLP = gained, personNumBonus = 1f, chanceBonus = 1f };
				StrongBox<int> total = member != null ? leaguePoints.GetValue(member, c => new StrongBox<int>(0)) : new StrongBox<int>();
				total.Value = Math.Max(0, total.Value + gained);
			}
			accounts.rooms[at] = room;
		}

		private static readonly TotalPointRankingEventData pointEvents = Table<TotalPointRankingEventData>("glo_TotalPointRankingEventData");
		private static readonly TotalPointRankingEventRoomData pointEventRooms = Table<TotalPointRankingEventRoomData>("glo_TotalPointRankingEventRoomData");
		/// <summary>The official tournament team each character made.</summary>
		private static readonly ConditionalWeakTable<Accounts.Character, StrongBox<OfficialPvpTeamdata>> officialTeams = new ConditionalWeakTable<Accounts.Character, StrongBox<OfficialPvpTeamdata>>();
		/// <summary>The official teams each character applied to.</summary>
		private static readonly ConditionalWeakTable<Accounts.Character, HashSet<int>> officialApplications = new ConditionalWeakTable<Accounts.Character, HashSet<int>>();
		/// <summary>The members of the official team each character leads.</summary>
		private static readonly ConditionalWeakTable<Accounts.Character, List<Accounts.Character>> officialMembers = new ConditionalWeakTable<Accounts.Character, List<Accounts.Character>>();
		/// <summary>The points of each character that took part in the running event.</summary>
		private static readonly ConditionalWeakTable<Accounts.Character, StrongBox<int>> eventPoints = new ConditionalWeakTable<Accounts.Character, StrongBox<int>>();

		/// <summary>The world war console's object (one a server): its life, first short of its most, and its last charge.</summary>
		private static readonly ConditionalWeakTable<Accounts, WvWObjectMenuInfoGetResponsePacket.InfoData> consoles = new ConditionalWeakTable<Accounts, WvWObjectMenuInfoGetResponsePacket.InfoData>();
		/// <summary>The console object's most life and its life at first; the crystals a charge gives.</summary>
		private const int consoleLife = 1000, consoleLifeAtFirst = 990, chargeCrystals = 50;
		/// <summary>The WvW world's server group: this server under another number (the web settings list it).</summary>
		internal const int WvWWorld = 2;
		private static readonly WvWFieldData wvwFields = Table<WvWFieldData>("glo_WvWFieldData");
		private static readonly WvWRankData wvwRanks = Table<WvWRankData>("glo_WvWRankData");
		private static readonly WvWControlObjectMenuData wvwMenus = Table<WvWControlObjectMenuData>("glo_WvWControlObjectMenuData");
		private static readonly WvWWeaponData wvwWeapons = Table<WvWWeaponData>("glo_WvWWeaponData");
		/// <summary>The seconds a weapon built stands.</summary>
		private const int weaponLifeTime = 600;
		/// <summary>The world-war rank each character registered.</summary>
		private static readonly ConditionalWeakTable<Accounts.Character, StrongBox<int>> wvwRankOf = new ConditionalWeakTable<Accounts.Character, StrongBox<int>>();

		/// <summary>A point ranking dungeon's field (the event's dungeons, glo_TotalPointRankingEventRoomData, are fought in the Slime Cave).</summary>
		private const int pointRoomField = 302;
		/// <summary>The points the character's last point ranking dungeon gave.</summary>
		private int pointsGained;

		/// <summary>The event running now (0: none).</summary>
		private static int RunningPointEvent()
		{
			TotalPointRankingEventRoomElement room = pointEventRooms.elements.FirstOrDefault(r => pointEvents.find(r.eventID) is TotalPointRankingEventElement e && e.startDate <= DateTime.Now && DateTime.Now < e.endDate);
			return room != null ? room.eventID : 0;
		}

		/// <summary>The event's participants by points, highest first; tied points share a rank (this server's characters: the
		/// points' table is the process's, which may run more than one server).</summary>
		private TotalPointRankingEventRanking[] PointRanking()
		{
			List<KeyValuePair<Accounts.Character, StrongBox<int>>> all = eventPoints.Where(e => accounts.Find(e.Key.No) == e.Key).ToList();
			return all.OrderByDescending(e => e.Value.Value).Select(e => new TotalPointRankingEventRanking
			{
				characterNo = e.Key.No, characterName = e.Key.Name, rankingPoint = e.Value.Value, rankingRank = 1 + all.Count(o => o.Value.Value > e.Value.Value)
			}).ToArray();
		}

		/// <summary>The PvP ranking's courses of characters (the others rank guilds or a tournament's teams); of them, those by job.</summary>
		private static readonly PvpTotalRankingCorse[] characterCourses = { PvpTotalRankingCorse.PVP, PvpTotalRankingCorse.TRAINING, PvpTotalRankingCorse.TOTAL, PvpTotalRankingCorse.FEATURE, PvpTotalRankingCorse.MIDDLE, PvpTotalRankingCorse.HIGH };
		private static readonly PvpTotalRankingCorse[] jobCourses = { PvpTotalRankingCorse.TRAINING, PvpTotalRankingCorse.FEATURE, PvpTotalRankingCorse.HIGH };

		/// <summary>The characters that played a free room (a league's too) by the points they scored in rooms, highest first;
		/// tied points share a rank.</summary>
		private PvpTotalRanking[] PvpRanking()
		{
			List<KeyValuePair<Accounts.Character, int>> all = accounts.rooms.Where(IsFreeRoom).SelectMany(r => r.playerInfoS).GroupBy(p => p.character_no)
				.Select(g => new KeyValuePair<Accounts.Character, int>(accounts.Find(g.Key), g.Sum(p => p.score))).Where(e => e.Key != null).ToList();
			return all.OrderByDescending(e => e.Value).Select((e, i) => new PvpTotalRanking
			{
				character_no = e.Key.No, name = e.Key.Name, level = e.Key.info.inLv, job_no = e.Key.info.inJobNo, guild_no = e.Key.guild != null ? e.Key.guild.info.guild_no : 0,
				pvp_point = e.Value, rankingRank = 1 + all.Count(o => o.Value > e.Value), sort_index = i + 1
			}).ToArray();
		}

		/// <summary>The room list: the rooms of the asked mode that still wait for players, with the one the player is in; the dungeon points.</summary>
		private void AnswerPvp(object request, object reply)
		{
			// A character's dungeon points (technical battle) stand full.
			if (reply is ChrStatResponsePacket stat && constants.Find(GameConstants.DP_MAX) != null)
			{
				stat.inAdventurePoint = int.Parse(constants.Find(GameConstants.DP_MAX).value[0]);
			}
			// League: a character's stamina stands full and its points are its total; an entry waits for a match; the wait left is its room's
			// (an entry no longer waiting, its match made, has no matching data).
			if (reply is LeagueStatusGetResponse league)
			{
				if (constants.Find(GameConstants.LEAGUE_STAMINA_MAX) != null)
				{
					league.stamina = int.Parse(constants.Find(GameConstants.LEAGUE_STAMINA_MAX).value[0]);
				}
				league.rank_point = leaguePoints.GetValue(Me, c => new StrongBox<int>(0)).Value;
			}
			// Defense: a character's stamina stands full (the stand-in's five).
			if (reply is DefenseStatusGetResponse defense)
			{
				defense.stamina = defense.stamina_max = 5;
			}
			// Official tournament: the team a character made (named by it, led by it) is its team.
			if (request is OfficialPvPTeamEntryRequestPacket entered)
			{
				officialTeams.GetValue(Me, c => new StrongBox<OfficialPvpTeamdata>(new OfficialPvpTeamdata { team_no = (int)accounts.NextSerial(), team_name = entered.teamName, leader_no = c.No, leader_name = c.Name, member_num = 1 }));
			}
			if (reply is OffisialPvPGetTeaminfoResponse team)
			{
				team.infoS = officialTeams.TryGetValue(Me, out StrongBox<OfficialPvpTeamdata> made) ? made.Value : new OfficialPvpTeamdata();
			}
			// The entry's team search lists the other characters' teams; an application to one is kept, and a second to
			// the same team, still unanswered, is refused (its team is not set yet).
			if (reply is OPvPGetCallForJobListResponse call)
			{
				call.call = officialTeams.Where(t => t.Key != Me).Select(t => t.Value.Value).ToArray();
			}
			if (request is OPvPAppRequest applied && reply is OPvPAppResponse app && !officialApplications.GetValue(Me, c => new HashSet<int>()).Add(applied.value1))
			{
				app.result = ServerApiResult.NOT_SET_TEAM_YET;
			}
			// A team's members (the leader, then those let in): the team the request names by its number, else the player's own.
			if (request is OPvPTeamMemberRequest membersAsked && reply is OPvPTeamMemberInfoResponse memberInfo
				&& officialTeams.FirstOrDefault(t => membersAsked.value2 == 0 ? t.Key == Me : t.Value.Value.team_no == membersAsked.value2) is var named && named.Key != null)
			{
				memberInfo.mine = officialMembers.GetValue(named.Key, c => new List<Accounts.Character> { c }).Select(m => new OfficialPvPteamMemberData { charName = m.Name, char_no = m.No, featureNo = m.info.inJobNo, level = m.info.inLv, team_name = named.Value.Value.team_name }).ToArray();
			}
			// The leader's team lists the unanswered applications to it; an answer takes the application away, a yes (1)
			// lets the applicant in; a member the leader removes leaves it (one not a member is refused).
			if (officialTeams.TryGetValue(Me, out StrongBox<OfficialPvpTeamdata> own))
			{
				List<Accounts.Character> members = officialMembers.GetValue(Me, c => new List<Accounts.Character> { c });
				if (request is OPvPAnsAppResultSendRequest answered)
				{
					KeyValuePair<Accounts.Character, HashSet<int>> application = officialApplications.FirstOrDefault(a => a.Key.No == answered.value1 && a.Value.Contains(own.Value.team_no));
					if (application.Key != null && application.Value.Remove(own.Value.team_no) && answered.value2 == 1)
					{
						members.Add(application.Key);
						own.Value.member_num = members.Count;
					}
				}
				if (request is OPvPForcedSecessionRequest removing && reply is OPvPForcedSecessionResponse removed)
				{
					removed.result = members.RemoveAll(m => m != Me && m.No == removing.value1) > 0 ? ServerApiResult.OPvPSecessionResult_Ok : ServerApiResult.Error;
					own.Value.member_num = members.Count;
				}
				if (reply is OPvPappListResponse applications)
				{
					applications.applist = officialApplications.Where(a => a.Value.Contains(own.Value.team_no)).Select(a => new OfficialPvpAppData { char_no = a.Key.No }).ToArray();
				}
			}
			// (A clan's tournament looks its team up as a guild's.)
			if (reply is OGvGGetGuildResponse clan)
			{
				clan.info = officialTeams.TryGetValue(Me, out StrongBox<OfficialPvpTeamdata> led) ? led.Value : new OfficialPvpTeamdata();
			}
			// The league record of the character asked for (-1: the player's own), as its matches were settled.
			if (request is LeagueResultGetRequest recordAsked && reply is LeagueResultGetResponse record
				&& (recordAsked.arg0 == -1 ? Me : accounts.Find(recordAsked.arg0)) is Accounts.Character recorded)
			{
				int[] counts = leagueRecords.GetValue(recorded, c => new int[3]);
				record.rankMatchTotalWin = record.rankMatchSeasonWin = counts[0];
				record.rankMatchTotalLose = record.rankMatchSeasonLose = counts[1];
				record.rankMatchTotalDraw = record.rankMatchSeasonDraw = counts[2];
				record.rankMatchTotalTotalPlay = record.rankMatchSeasonTotalPlay = counts.Sum();
			}
			if (reply is LeagueEntryResponse entry)
			{
				EnterLeague();
				entry.waitDuration_sec = accounts.rooms.Find(r => r.room_uid == Me.roomUid).waitTime_sec;
			}
			// A cancelled entry takes its waiting room (the entrant alone in it) away.
			if (request is LeagueEntryCancelRequest && accounts.roomMembers.Remove(Me.roomUid))
			{
				accounts.rooms.RemoveAll(r => r.room_uid == Me.roomUid);
				Me.roomUid = 0;
			}
			if (reply is LeagueMatchingInfoResponse matching)
			{
				matching.waitDuration_sec = Math.Max(0, accounts.rooms.Find(r => r.room_uid == Me.roomUid).waitTime_sec);
				matching.result = accounts.roomMembers.ContainsKey(Me.roomUid) ? matching.result : ServerApiResult._434_NO_KOUMA_DATA;
			}
			// Total point ranking: the running event, the character's points and rank (taking part), its stamina (standing
			// full), the ranking; a dungeon's result: the points its felled monsters gave and the event's total.
			if (reply is TotalPointRankingEventStatusGetResponse status && (status.event_id = RunningPointEvent()) != 0)
			{
				status.ranking_point = eventPoints.GetValue(Me, c => new StrongBox<int>(0)).Value;
				status.ranking_rank = Array.Find(PointRanking(), r => r.characterNo == Me.No).rankingRank;
				status.stamina = status.stamina_max = constants.GetIntValueTry(GameConstants.TOTAL_POINT_RANKING_EVENT_STAMINA_MAX) ?? 0;
			}
			if (reply is TotalPointRankingEventResultResponsePacket result)
			{
				result.info = new TotalPointRankingEventResultResponsePacket.InfoData { damageRate = 1f, rankingPoint = pointsGained, totalRankingPoint = eventPoints.GetValue(Me, c => new StrongBox<int>(0)).Value, pointRewardItemS = new TotalPointRankingEventResultResponsePacket.RewardItem[0] };
			}
			if (reply is TotalPointRankingEventRankingResponse ranking)
			{
				ranking.dataS = PointRanking();
			}
			// The PvP ranking of characters (by job where the course is a job's).
			if (request is PvpTotalRankingRequestPacket course && reply is PvpTotalRankingResponsePacket pvpRanking && Array.IndexOf(characterCourses, course.corse) >= 0)
			{
				pvpRanking.data = Array.FindAll(PvpRanking(), r => Array.IndexOf(jobCourses, course.corse) < 0 || r.job_no == course.featureNo);
			}
			if (reply is TotalPointRankingEventMyRankingDataResponse mine)
			{
				mine.dataS = Array.FindAll(PointRanking(), r => r.characterNo == Me.No);
			}
			// The world war console: a heal spends the crystals (money) sent, one life each, up to the most (a full
			// object is refused); a charge gives the charger crystals and is the object's last.
			WvWObjectMenuInfoGetResponsePacket.InfoData console = consoles.GetValue(accounts, a => new WvWObjectMenuInfoGetResponsePacket.InfoData { mhp = consoleLife, hp = consoleLifeAtFirst, force_infoS = new WvWForceInfo[0] });
			if (request is WvWObjectHealRequestPacket heal && reply is WvWObjectHealResponsePacket healed)
			{
				healed.result = console.hp >= console.mhp ? ServerApiResult.WvWObjectHpFull : ServerApiResult.Success;
				int used = healed.result == ServerApiResult.Success ? Math.Min(heal.use_crystal, console.mhp - console.hp) : 0;
				console.hp += used;
				Me.money -= used;
			}
			if (reply is WvWChargeResponsePacket charged)
			{
				charged.get_crystal = chargeCrystals;
				Me.money += chargeCrystals;
				console.charge_time = DateTime.Now;
			}
			if (reply is WvWObjectMenuInfoGetResponsePacket menu)
			{
				menu.info = console;
			}
			// A weapon built (by its menu row) takes its cost in crystals (money): its mob stands beside the armsmith, reported
			// a moment after the reply (the client waits for it only once it has read the reply).
			if (request is WvWWeapon.WvWWeaponCreateRequestPacket build && reply is WvWWeapon.WvWWeaponCreateResponsePacket built
				&& Array.Find(wvwMenus.elements, m => m.id == build.createWeaponID) is WvWControlObjectMenuElement weapon)
			{
				built.result = Me.money < weapon.summon_need_cost ? ServerApiResult.WvWWeaponResourceShort : ServerApiResult.Success;
				if (built.result == ServerApiResult.Success)
				{
					Me.money -= weapon.summon_need_cost;
					built.MobSeatNo = firstMobSeat + mobs.Count;
					built.WvWWeaponId = (int)accounts.NextSerial();
					built.LifeTime = weaponLifeTime;
					Monster mob = monsterList.find(wvwWeapons.find(weapon.createWeaponID).GetMobNo(0));
					Mob stands = new Mob { seat = built.MobSeatNo, monster = mob, position = new UnityEngine.Vector3(4 + 2 * mobs.Count, 0, 20), hp = mob.status_mhp };
					Task.Delay(500).ContinueWith(_ =>
					{
						lock (accounts)
						{
							mobs.Add(stands);
							Send(new MovePosResponsePacket { inSeatNumber = stands.seat, pos = stands.position });
						}
					});
				}
			}
			if (reply is WvWGetServerInfoResponsePacket wvwServer)
			{
				wvwServer.group_no = WvWWorld;
			}
			// A rank registered is the character's, paid for with its crystals (money).
			if (request is WvWRegisterRankRequestPacket registered && wvwRanks.GetOrDefault(registered.rank_id) is WvWRankElement rank)
			{
				wvwRankOf.GetValue(Me, c => new StrongBox<int>()).Value = registered.rank_id;
				Me.money -= rank.CostCrystal;
			}
			if (reply is WvWGetRankInfoResponsePacket rankInfo)
			{
				rankInfo.RankId = wvwRankOf.GetValue(Me, c => new StrongBox<int>()).Value;
			}
			// The world war's areas are the fields of glo_WvWFieldData that are no lobby, each held by its team's force.
			if (reply is WvWGetAreaInfoResponse areas)
			{
				areas.area_info = areas.infoS = fields.elements.Where(f => wvwFields.find(f.field_no) is WvWFieldElement w && !w.is_lobby)
					.Select((f, i) => new WvWAreaInfo { id = i + 1, field_no = f.field_no, force_no = wvwFields.find(f.field_no).team }).ToArray();
			}
			// A room's forced start (a dungeon's maker) starts it now (a technical battle hears its battle start).
			if (request is PvpForceStartRequestPacket && accounts.rooms.Exists(r => r.room_uid == Me.roomUid))
			{
				accounts.roomStarts[Me.roomUid] = DateTime.UtcNow;
				Send(new PvpNotifyResponsePacket { type = accounts.rooms.Find(r => r.room_uid == Me.roomUid).roomMode == PvpRoomMode.Technical ? PvpNotifyType.BattleStart : PvpNotifyType.START });
			}
			// A field move (the way out after the result) leaves the room.
			if (request is CommandRequestPacket move && Array.IndexOf(fieldMoves, move.command) >= 0)
			{
				Me.roomUid = 0;
			}
			if (reply is PvpRoomPlayerDetailResponsePacket players)
			{
				int at = accounts.rooms.FindIndex(r => r.room_uid == Me.roomUid);
				if (at >= 0 && accounts.rooms[at].any_master_id == leagueMatch && accounts.rooms[at].finished && accounts.rooms[at].winTeamIndex < 0)
				{
					SettleLeague(at);
				}
				players.data = at >= 0 ? accounts.rooms[at].playerInfoS : new PvpRoomPalyerInfo[0];
			}
			PvpListRoomRequestPacket asked = request as PvpListRoomRequestPacket;
			PvpListRoomResponsePacket list = reply as PvpListRoomResponsePacket;
			if (asked == null || list == null)
			{
				return;
			}
			List<PvpRoomInfo> rooms = new List<PvpRoomInfo>();
			foreach (PvpRoomDetailInfo room in accounts.rooms)
			{
				bool listed = asked.pvpRoomMode == PvpRoomMode.Normal ? IsFreeRoom(room) && accounts.roomMembers.ContainsKey(room.room_uid) : room.roomMode == asked.pvpRoomMode;
				if (listed)
				{
					int joined = room.playerInfoS.Length;
					rooms.Add(new PvpRoomInfo { room_uid = room.room_uid, roomName = room.roomName, rule = room.rule, teamType = room.TeamType, mission_no = room.mission_no, current_join = joined, maximum_join = room.maximum_join, has_password = !string.IsNullOrEmpty(room.password), waitTime_sec = room.waitTime_sec, duration_sec = room.duration_sec, map_no = room.map_no });
				}
			}
			// Callers read the list and the room the player is in under these names.
			list.roomList = list.data = list.room_info = rooms.ToArray();
			list.current_room_uid = list.tryAccessToken = list.nextPageToken = Me.roomUid;
		}
	}
}
