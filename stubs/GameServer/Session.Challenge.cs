// Stands in for the game server's challenge dungeon floors: a challenge room is played from its dungeon's first
// floor (glo_ChallengeDungeonFloorData, in file order; the room's floor_id). Once the floor's monsters are all felled
// the floor is cleared: a portal opens where the character stands toward the next floor (the last, 999, is the
// reward room), and a touch on it sends the character there. The reward room (not before) lists a chest for each
// cleared floor; paying for a chest opens it: the first is free, the next costs the dungeon's open fee, each after
// that the fee before times its scale (as the open window shows it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>The commands that set the floor a challenge portal near a place leads to and release it (NetManager.DoCommand.cs, cases 31, 30).</summary>
		private const string floorPortalCommand = "2234616950", portalReleaseCommand = "1149308450";

		/// <summary>The cleared floors of each challenge room, each with whether its chest was opened.</summary>
		private static readonly Dictionary<long, Dictionary<int, bool>> clearedFloors = new Dictionary<long, Dictionary<int, bool>>();
		private static readonly ChallengeDungeonData dungeons = Table<ChallengeDungeonData>("glo_ChallengeDungeonData");
		/// <summary>Where the character's cleared floor opened its portal.</summary>
		private Vector3 floorPortal;

		/// <summary>What a request implies in the character's challenge room (after the field's pushes).</summary>
		private void ChallengePushes(object request)
		{
			int at = accounts.rooms.FindIndex(r => r.room_uid == Me.roomUid && r.roomMode == PvpRoomMode.CHALLENGE);
			if (at < 0)
			{
				return;
			}
			PvpRoomDetailInfo room = accounts.rooms[at];
			ChallengeDungeonFloorElement[] rows = floors.Find(room.any_master_id);
			int now = Array.FindIndex(rows, f => f.floor_id == room.floor_id);
			Dictionary<int, bool> cleared;
			if (!clearedFloors.TryGetValue(room.room_uid, out cleared))
			{
				clearedFloors[room.room_uid] = cleared = new Dictionary<int, bool>();
			}
			if (request is PvpMakeRoomRequestPacket && rows.Length > 0)
			{
				room.floor_id = rows[0].floor_id;
			}
			else if (request is SkillUseRequestPacket skill && now >= 0 && now + 1 < rows.Length && Me.info.inFieldNo == rows[now].field_no && mobs.Count > 0 && mobs.TrueForAll(m => m.hp <= 0) && !cleared.ContainsKey(room.floor_id))
			{
				cleared[room.floor_id] = false;
				floorPortal = skill.position;
				string near = floorPortal.x + " " + floorPortal.y + " " + floorPortal.z + " 1 ";
				Send(new CommandPacket { command = floorPortalCommand, all_args = near + rows[now + 1].floor_id });
				Send(new CommandPacket { command = portalReleaseCommand, all_args = near + 0 });
			}
			else if (request is PortalTouchRequestPacket touch && cleared.ContainsKey(room.floor_id) && now + 1 < rows.Length && Vector3.Distance(new Vector3(touch.x, floorPortal.y, touch.z), floorPortal) <= 2f)
			{
				room.floor_id = rows[now + 1].floor_id;
				Me.destination = rows[now + 1].field_no;
				Send(new MobfieldChangeResponsePacket { mapNo = Me.destination });
			}
			accounts.rooms[at] = room;
		}

		/// <summary>The chests of the character's challenge room (one a cleared floor), and a chest's pay, which opens it.</summary>
		private void AnswerChallenge(object request, object reply)
		{
			Dictionary<int, bool> cleared;
			if (!clearedFloors.TryGetValue(Me.roomUid, out cleared))
			{
				return;
			}
			PvpRoomDetailInfo room = accounts.rooms.Find(r => r.room_uid == Me.roomUid);
			if (reply is ChallengeItemListResponse list && floors.Find(room.any_master_id).Last().floor_id == room.floor_id)
			{
				list.infoS = cleared.Select(f => new ChallengeItemListResponse.BoxInfo { floor_id = f.Key, is_opened = f.Value, is_readied = true, itemS = new CatalogItemInfo[0] }).ToArray();
			}
			if (request is ChallengeItemPayRequest pay && cleared.ContainsKey(pay.value))
			{
				ChallengeDungeonElement dungeon = dungeons.Find(room.any_master_id);
				int opened = cleared.Count(f => f.Value);
				Me.money -= opened == 0 ? 0 : (long)(dungeon.open_fee * Math.Pow(dungeon.open_fee_scale, opened - 1));
				cleared[pay.value] = true;
			}
		}
	}
}
