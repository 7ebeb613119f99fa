// Stands in for what the game server sends unasked, where a request implies it: a field move (the movement and
// teleport commands of portals and warps) sends the character to the field it names (at the place it names), and entering a room's map
// (after making or joining a room) to the room's map (a field change, after which the client logs in there and,
// in a room, asks what room it is in); returning after death stands the character up again, at home (the monsters
// that fell it: Session.Field.cs), as a revival item does where it fell; an emote goes to the others in the field. The mail notice goes out with the mail (Session.Social.cs).
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>Hits back from monsters that fell a character.</summary>
		private const int fatalHits = 2;

		/// <summary>A character's life, in percent of the most (the hits it can take before it falls).</summary>
		private static int HpPercent(Accounts.Character character)
		{
			return 100 * (fatalHits - character.hits) / fatalHits;
		}

		/// <summary>
		/// The commands that move the player to the field named by their first argument (105668084 and 416539056, 10688381
		/// and 2258767226: the hidden names of a move to a field's entrance and to a field, as the client's room exits send them;
		/// 1260571226: the siege's move to a fort's field).
		/// </summary>
		private static readonly string[] fieldMoves = { GameCommand.MOVEMENT_FIELD, GameCommand.TeleportToMap, "mapchange.randompos", "/map-change-to-quest-field-no-venter", "charactor_room", "camp", "Field", "MoveCommon", "105668084", "416539056", "10688381", "2258767226", "1260571226", "ReturnField" };

		private static readonly PresetPvPData presets = Table<PresetPvPData>("glo_CombatPowerPresets");

		private void Pushes(object request)
		{
			Accounts.Character me = Me;
			FieldPushes(request);
			EventPushes(request);
			StartDueRoom();
			Recruit(request);
			switch (request)
			{
			case CommandRequestPacket command:
				int field;
				if (Array.IndexOf(fieldMoves, command.command) >= 0 && int.TryParse((command.args_str ?? "").Split(' ')[0], out field) && field > 0)
				{
					me.destination = field;
					// A room's change names the room's character last; another may name the place after the field.
					string[] args = command.args_str.Split(' ');
					bool toRoom = command.command == "charactor_room" || command.command == "camp";
					float x, y, z;
					if (!toRoom && args.Length >= 4 && float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
						&& float.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y) && float.TryParse(args[3], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
					{
						me.arrival = new UnityEngine.Vector3(x, y, z);
					}
					MobfieldChangeResponsePacket change = new MobfieldChangeResponsePacket { mapNo = field, charactor_room_no = toRoom ? int.Parse(args[args.Length - 1]) : 0 };
					// The point ranking's forced exit (ReturnField, at its dungeon's end) asks for the dungeon's result just
					// after it: the field change, on which the client closes this connection, follows a moment later.
					if (command.command == "ReturnField")
					{
						Task.Delay(500).ContinueWith(_ => Send(change));
					}
					else
					{
						Send(change);
					}
				}
				else if (command.command == GameCommandApi.RequestCommands.EnterOtherBattleMap)
				{
					EnterRoomMap(command.args_str);
				}
				break;
			case MobfieldDeadReturnRequest back:
				// Stands the fallen character up with its whole life: in a started room's map, at home when it returns with
				// what it gained, else where it fell.
				me.hits = 0;
				int roomMap = PlayingRoomMap(me);
				me.destination = roomMap != 0 ? roomMap : back.force_entrance ? me.homeField : me.info.inFieldNo ?? Accounts.startFieldNo;
				me.arrival = roomMap == 0 && back.force_entrance ? Entrance(me.homeField, me.homeEntrance) : standing;
				Send(new MobfieldChangeResponsePacket { mapNo = me.destination });
				break;
			case PresetPvPWorldOverCopyRequestPacket _:
			case WorldOverCopyRequest _:
			case WorldOverCopy2Request _:
				// The copy in the WvW world (the character itself here) takes the job of the PvP preset chosen (glo_CombatPowerPresets),
				// and enters its field (the WvW login) at the field's entrance.
				if (request is PresetPvPWorldOverCopyRequestPacket copy && presets.find(copy.id) is PresetPvPElement preset)
				{
					me.info.inJobNo = (byte)preset.job_id;
				}
				me.arrival = Entrance(me.info.inFieldNo ?? Accounts.startFieldNo, 0);
				break;
			case InventoryUseRequestPacket revive when revive.arg1 && me.hits >= fatalHits:
				// A revival item used by a fallen character stands it up where it fell with its whole life (the revive
				// command, named by the id the client's command table gives it: NetManager.DoCommand.cs, case 11).
				me.hits = 0;
				Send(new CommandPacket { command = "1463373540", all_args = (int)me.Seat + " 100" });
				break;
			case EmotionNoticeRequestPacket emote:
				// An emote started (or ended: 0) is shown to the others in the field.
				foreach (Accounts.Character other in OthersInField())
				{
					other.session.Send(new EmotionNoticePacket { seatNo = me.Seat, emotionNo = emote.emotion_no });
				}
				break;
			case PvpMakeRoomRequestPacket make:
				PvpRoomDetailInfo room = new PvpRoomDetailInfo();
				room.room_uid = accounts.NextSerial();
				room.roomMode = make.pvpRoomMode == PvpRoomMode.Normal ? FreeRoomMode(make.teamType)
					: make.pvpRoomMode != PvpRoomMode.ALL && make.pvpRoomMode != PvpRoomMode.Default && make.pvpRoomMode != PvpRoomMode.Mission ? make.pvpRoomMode : ModeOf(make.rule);
				room.rule = make.rule;
				room.rule_option = make.rule_option;
				room.TeamType = make.teamType;
				room.mission_no = room.any_master_id = make.mission_no;
				room.map_no = make.pvpRoomMode == PvpRoomMode.CHALLENGE ? FirstFloorField(make.mission_no) : make.pvpRoomMode == PvpRoomMode.TOTAL_POINT_RANKING ? pointRoomField : make.rule == FieldVsRule.DEFENSE ? defenseField : make.map_no;
				room.maximum_join = make.maximum_jon;
				room.limit_lv_min = make.limit_lv_min;
				room.limit_lv_max = make.limit_lv_max;
				room.waitTime_sec = make.waitTime_sec;
				room.duration_sec = make.timeLimit_sec;
				room.password = make.password;
				room.roomName = make.comment;
				room.winTeamIndex = -1;
				room.playerInfoS = new PvpRoomPalyerInfo[0];
				room.teamInfoS = new PvpRoomTeamInfo[0];
				accounts.rooms.Add(room);
				if (IsFreeRoom(room))
				{
					Wait(room);
				}
				else
				{
					// It starts when its wait is over (or when its maker starts it), so its wait counts down from now.
					accounts.roomStarts[room.room_uid] = DateTime.UtcNow.AddSeconds(room.waitTime_sec);
					Join(room);
				}
				break;
			case PvpReserveRequestPacket reserve:
				int at = accounts.rooms.FindIndex(r => r.room_uid == reserve.room_uid);
				if (at >= 0 && !IsFreeRoom(accounts.rooms[at]))
				{
					Join(accounts.rooms[at]);
				}
				break;
			}
			ChallengePushes(request);
			RescuePushes(request);
		}

		/// <summary>The room mode a rule's room plays (by the same name), else a plain room.</summary>
		private static PvpRoomMode ModeOf(FieldVsRule rule)
		{
			PvpRoomMode mode;
			return Enum.TryParse(rule.ToString(), true, out mode) ? mode : PvpRoomMode.Normal;
		}

		/// <summary>Puts the character in the room (among its players); it enters the room's map itself.</summary>
		private void Join(PvpRoomDetailInfo room)
		{
			Me.roomUid = room.room_uid;
			AddPlayer(room.room_uid);
		}
	}
}
