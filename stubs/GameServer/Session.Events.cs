// Stands in for the game server's field services and events: a transporter takes a floor's price (the shipped
// glo_MainTowerTransportData row the client asks by its transport id) and sends the character to the floor's field,
// a moment after the reply (the client's window reads the reply before the field change closes the connection).
// Field events run in the fields the setting GAME_SERVER_EVENTS names ("Event201509=300 AsfGuildBattle=300
// NicoTeam=300"; none by default): a character entering one is told of its event and takes part in it; what it fells
// there is kept in the field's tally, from which the event's score and result are answered (Event201509: its kills and
// rank; the guild battle: the cores, its felled monsters, of its guild, else its own, and their rank). A field named MyTower is a floor of
// the character's tower: where it first stands there the floor's portal appears; its answer takes it up a floor (the
// same field again) or out to the town. A raid item used where a raid may start (its field's userraid_start) calls a
// raid on the wolf of the Raid Den: its portal appears a few steps off the character (each next raid's further on); who enters it is told of the
// raid (30 minutes long) and, accepting it while it runs, joins the raid's room and is sent to the den. Once the den's
// monsters are felled the raid is won; its reward (money), taken once, is the won room's. In a point ranking event's
// dungeon (Session.Pvp.cs) each monster felled gives the dungeon's subjugation points, and once all have fallen it ends
// and gives its rate points.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace GameServer
{
	internal partial class Session
	{
		private static string events => Environment.GetEnvironmentVariable("GAME_SERVER_EVENTS") ?? "";

		/// <summary>Whether the setting holds the event in the field.</summary>
		private static bool EventIn(string name, int field)
		{
			return Array.IndexOf(events.Split(' ', StringSplitOptions.RemoveEmptyEntries), name + "=" + field) >= 0;
		}

		/// <summary>Each event field's tally: what each character that entered it felled there.</summary>
		private static readonly Dictionary<int, Dictionary<Accounts.Character, int>> eventKills = new Dictionary<int, Dictionary<Accounts.Character, int>>();
		/// <summary>The monsters felled in the field since the character entered it that its tally holds.</summary>
		private int felledTallied;

		/// <summary>The tally of the event in the field, else null.</summary>
		private static Dictionary<Accounts.Character, int> Tally(int field)
		{
			Dictionary<Accounts.Character, int> tally = null;
			if ((EventIn("Event201509", field) || EventIn("AsfGuildBattle", field)) && !eventKills.TryGetValue(field, out tally))
			{
				eventKills[field] = tally = new Dictionary<Accounts.Character, int>();
			}
			return tally;
		}

		/// <summary>The guild battle's side of a character: its guild's number, else its own (negative).</summary>
		private static int AsfSide(Accounts.Character character)
		{
			return character.guild != null ? character.guild.info.guild_no : -character.No;
		}

		/// <summary>The guild battle's sides in a field's tally, the most cores first, with their ranks.</summary>
		private static List<AsfGuildBattleGetResultResponsePacket.InfoSData> AsfSides(Dictionary<Accounts.Character, int> tally)
		{
			List<AsfGuildBattleGetResultResponsePacket.InfoSData> sides = tally
				.GroupBy(t => AsfSide(t.Key), t => t)
				.Select(g => new AsfGuildBattleGetResultResponsePacket.InfoSData { leaderGuildNo = g.Key, leaderGuildName = g.First().Key.guild?.info.name ?? g.First().Key.Name, totalCoreKillCount = g.Sum(t => t.Value) })
				.OrderByDescending(s => s.totalCoreKillCount).ToList();
			foreach (AsfGuildBattleGetResultResponsePacket.InfoSData side in sides)
			{
				side.rank = 1 + sides.Count(s => s.totalCoreKillCount > side.totalCoreKillCount);
				side.guildData = new[] { new EventPacketDefine.AsfGuildBattleGuildInfo { guildName = side.leaderGuildName, coreKillCount = side.totalCoreKillCount } };
			}
			return sides;
		}

		/// <summary>The raids called: each one's reception index and start.</summary>
		private static readonly Dictionary<int, KeyValuePair<int, DateTime>> raids = new Dictionary<int, KeyValuePair<int, DateTime>>();
		/// <summary>The won raids' rooms, each with whether its reward was taken.</summary>
		private static readonly Dictionary<long, bool> raidRewards = new Dictionary<long, bool>();
		/// <summary>A raid's field and boss (the Raid Den's wolf), its length, its reward, and the command that puts up its portal.</summary>
		private const int raidField = 305, raidBoss = 9002, raidMinutes = 30, raidMoney = 500;
		private const string raidPortalCommand = "3997339197";
		private static readonly FieldData fields = Table<FieldData>("glo_FieldData");
		/// <summary>Where the character last stood.</summary>
		private UnityEngine.Vector3 standing;

		/// <summary>Before the bag answers a use (which takes the item): a raid item calls a raid where one may start.</summary>
		private void AnswerRaidItem(object request)
		{
			InventoryUseRequestPacket use = request as InventoryUseRequestPacket;
			int at = use != null ? Bag(Me).FindIndex(b => b.itemUniqueNo == use.itemUniqueNo) : -1;
			FieldElement field = fields.find(Me.info.inFieldNo ?? 0);
			if (at < 0 || !accounts.items.find(Bag(Me)[at].itemNo).isUserRaidStart || field == null || field.userraid_start == 0)
			{
				return;
			}
			int uid = (int)accounts.NextSerial();
			lock (raids)
			{
				raids[uid] = new KeyValuePair<int, DateTime>(raids.Count + 1, DateTime.UtcNow);
				// The portal's field, its raid, reception index and raid data id (glo_UserRaidData), as the client reads them.
				Send(new CommandPacket { command = raidPortalCommand, all_args = string.Join(" ", standing.x + 2 * raids.Count, standing.y, standing.z + 3 * raids.Count, raidField, uid, raids.Count, 1) });
			}
		}

		/// <summary>What a field entry says of the field's events; a raid's details and its acceptance.</summary>
		private void AnswerEvents(object request, object reply)
		{
			KeyValuePair<int, DateTime> raid = default(KeyValuePair<int, DateTime>);
			bool running = (request is UserRaidInfoRequestPacket || request is UserRaidAcceptRequestPacket) && raids.TryGetValue(request is UserRaidInfoRequestPacket info ? info.value : ((UserRaidAcceptRequestPacket)request).value, out raid)
				&& DateTime.UtcNow < raid.Value.AddMinutes(raidMinutes);
			if (reply is UserRaidInfoResponsePacket details && running)
			{
				details.bossMobNo = raidBoss;
				details.receptionIndex = raid.Key;
				details.restHpRate = 1f;
				details.restTime = raid.Value.AddMinutes(raidMinutes) - DateTime.UtcNow;
			}
			if (reply is UserRaidAcceptResponsePacket accept)
			{
				accept.result = running ? ServerApiResult.USER_RAID_SUCCESS : ServerApiResult.Failure;
				if (running)
				{
					int uid = ((UserRaidAcceptRequestPacket)request).value, at = accounts.rooms.FindIndex(r => r.roomMode == PvpRoomMode.UserRaid && r.mission_no == uid);
					if (at < 0)
					{
						at = accounts.rooms.Count;
						accounts.rooms.Add(new PvpRoomDetailInfo { room_uid = accounts.NextSerial(), roomMode = PvpRoomMode.UserRaid, mission_no = uid, any_master_id = 1, map_no = raidField,
							duration_sec = (int)(raid.Value.AddMinutes(raidMinutes) - DateTime.UtcNow).TotalSeconds, winTeamIndex = -1, playerInfoS = new PvpRoomPalyerInfo[0], teamInfoS = new PvpRoomTeamInfo[0] });
					}
					Join(accounts.rooms[at]);
					Me.destination = raidField;
					Task.Delay(500).ContinueWith(_ => Send(new MobfieldChangeResponsePacket { mapNo = raidField }));
				}
			}
			if (reply is UserRaidRewardResponsePacket reward)
			{
				bool taken, due = raidRewards.TryGetValue(Me.roomUid, out taken) && !taken;
				// Refused as the reward window tells apart: taken already (324), or no raid won in the room (401).
				reward.result = due ? ServerApiResult.OK : raidRewards.ContainsKey(Me.roomUid) ? ServerApiResult.API_324 : ServerApiResult.API_401;
				reward.reward_info = new UserRaidRewardInfo { reward_rank = 1, add_money = raidMoney, item_infoS = new UserRaidItemInfo[0] };
				if (due)
				{
					raidRewards[Me.roomUid] = true;
					Me.money += raidMoney;
				}
			}
			if (reply is MobfieldInResponse mapIn)
			{
				mapIn.ExistEvent201509 = EventIn("Event201509", mapIn.inFieldNumber);
				mapIn.ExistAsfGuildBattle = EventIn("AsfGuildBattle", mapIn.inFieldNumber);
				mapIn.ExistNicoTeam = EventIn("NicoTeam", mapIn.inFieldNumber);
			}
			if (!(reply is Event201509GetScoreResponse || reply is Event201509GetResultResponse || reply is AsfGuildBattleGetScoreResponsePacket || reply is AsfGuildBattleGetResultResponsePacket))
			{
				return;
			}
			// An event's score or result, from the tally of the character's field.
			int field = Me.info.inFieldNo ?? 0;
			Dictionary<Accounts.Character, int> tally = Tally(field) ?? new Dictionary<Accounts.Character, int>();
			int kills = tally.GetValueOrDefault(Me), rank = 1 + tally.Values.Count(k => k > kills);
			if (reply is Event201509GetScoreResponse score)
			{
				score.info = new Event201509GetScoreResponse.InfoData { kill_cnt = kills, rank = rank, rest_player_num = OthersInField().Count + 1 };
			}
			if (reply is Event201509GetResultResponse result)
			{
				result.myInfo = new Event201509GetResultResponse.MyInfoData { rank = rank, name = Me.Name, level = Me.info.inLv, kill_cnt = kills };
				result.InfoS = tally.OrderByDescending(t => t.Value).Take(10).Select(t => new Event201509GetResultResponse.InfoSData
					{ rank = 1 + tally.Values.Count(k => k > t.Value), name = t.Key.Name, level = t.Key.info.inLv, kill_cnt = t.Value }).ToArray();
			}
			List<AsfGuildBattleGetResultResponsePacket.InfoSData> sides = AsfSides(tally);
			AsfGuildBattleGetResultResponsePacket.InfoSData mine = sides.Find(s => s.leaderGuildNo == AsfSide(Me)) ?? new AsfGuildBattleGetResultResponsePacket.InfoSData();
			if (reply is AsfGuildBattleGetScoreResponsePacket asfScore)
			{
				asfScore.totalCoreKill = mine.totalCoreKillCount;
				asfScore.rank = mine.rank;
				asfScore.leaderGuildName = mine.leaderGuildName;
			}
			if (reply is AsfGuildBattleGetResultResponsePacket asfResult)
			{
				asfResult.infoS = sides.ToArray();
				asfResult.myLeaderGuildNo = mine.leaderGuildNo;
				asfResult.myRank = mine.rank;
				asfResult.myTotalCoreKill = mine.totalCoreKillCount;
				asfResult.myLeaderGuildName = mine.leaderGuildName;
			}
		}

		/// <summary>Whether the tower floor the character entered still waits for its portal.</summary>
		private bool towerPortalDue;

		private static readonly MainTowerTransportData transports = Table<MainTowerTransportData>("glo_MainTowerTransportData");

		/// <summary>What a field service or event request implies, after its reply.</summary>
		private void EventPushes(object request)
		{
			Accounts.Character me = Me;
			if (request is PostPositionRequestPacket moved)
			{
				// The first position posted after a field change: the character is warped where the change placed it.
				if (arrival.HasValue)
				{
					Send(new ForceWarpResponsePacket { inSeatNumber = me.Seat, inPos = arrival });
				}
				standing = arrival ?? moved.position;
				arrival = null;
			}
			Dictionary<Accounts.Character, int> tally = Tally(me.info.inFieldNo ?? 0);
			if (request is MobfieldInRequest)
			{
				felledTallied = 0;
				tally?.TryAdd(me, 0);
			}
			if (request is SkillUseRequestPacket && tally != null)
			{
				// The monsters felled since the last use (Session.Field.cs fells them) go to the character's tally.
				int felled = mobs.Count(m => m.hp <= 0);
				tally[me] = tally.GetValueOrDefault(me) + felled - felledTallied;
				felledTallied = felled;
			}
			switch (request)
			{
			case MainTowerTransportRequestPacket transport:
				MainTowerTransportElement floor = Array.Find(transports.elements, t => t.transportId == transport.transport_id);
				if (floor != null && me.money >= floor.price)
				{
					me.money -= floor.price;
					me.destination = floor.publish_transport_point;
					Task.Delay(500).ContinueWith(_ => Send(new MobfieldChangeResponsePacket { mapNo = floor.publish_transport_point }));
				}
				break;
			case MobfieldInRequest _:
				towerPortalDue = EventIn("MyTower", me.info.inFieldNo ?? 0);
				break;
			case PostPositionRequestPacket _ when towerPortalDue:
				towerPortalDue = false;
				Send(new PortalSpawnResponsePacket { inX = (int)Math.Round(standing.x), inY = (int)Math.Round(standing.y), inZ = (int)Math.Round(standing.z) });
				break;
			case SkillUseRequestPacket _ when me.info.inFieldNo == raidField && mobs.Count > 0 && mobs.TrueForAll(m => m.hp <= 0) && !raidRewards.ContainsKey(me.roomUid)
				&& accounts.rooms.Exists(r => r.room_uid == me.roomUid && r.roomMode == PvpRoomMode.UserRaid):
				raidRewards[me.roomUid] = false;
				Send(new PvpNotifyResponsePacket { type = PvpNotifyType.Clear });
				break;
			case SkillUseRequestPacket _ when accounts.rooms.Exists(r => r.room_uid == me.roomUid && r.roomMode == PvpRoomMode.TOTAL_POINT_RANKING && !r.finished && r.map_no == me.info.inFieldNo):
				// A point ranking dungeon: each monster felled gives the dungeon's subjugation points; once all have fallen the
				// dungeon ends (its result follows) and its clear gives its rate points too, as its room window counts them.
				int at = accounts.rooms.FindIndex(r => r.room_uid == me.roomUid);
				PvpRoomDetailInfo pointRoom = accounts.rooms[at];
				TotalPointRankingEventRoomElement dungeon = pointEventRooms.find(pointRoom.any_master_id);
				int points = dungeon.subjugationPoint * mobs.FindAll(m => m.hp <= 0).Count + (mobs.TrueForAll(m => m.hp <= 0) ? dungeon.ratePoint : 0);
				eventPoints.GetValue(me, c => new StrongBox<int>(0)).Value += points - pointsGained;
				pointsGained = points;
				if (mobs.TrueForAll(m => m.hp <= 0))
				{
					pointRoom.finished = true;
					accounts.rooms[at] = pointRoom;
					Send(new PvpNotifyResponsePacket { type = PvpNotifyType.END });
				}
				break;
			case MyTowerReplyRequestPacket answer:
				me.destination = answer.replyCode == MyTowerReplyRequestPacket.ReplyCode.NEXT_FLOOR ? me.info.inFieldNo ?? Accounts.startFieldNo : Accounts.startFieldNo;
				Send(new MobfieldChangeResponsePacket { mapNo = me.destination });
				break;
			}
		}
	}
}
