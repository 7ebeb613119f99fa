// Stands in for the game server's PvP rooms: a free PvP room plays one against one, in teams or each for oneself
// (by its team type); who makes or joins it waits in the lobby until it is full or its wait time (counted down in
// the room's details) is over, checked at each request, and then all its members are sent to the room's map. The
// room list lists the rooms of the mode asked for (a free room's when a normal room is asked for) that are not over.
using System;
using System.Collections.Generic;

namespace GameServer
{
	internal partial class Session
	{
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
			Me.roomUid = room.room_uid;
			List<Accounts.Character> members;
			if (!accounts.roomMembers.TryGetValue(room.room_uid, out members))
			{
				accounts.roomMembers[room.room_uid] = members = new List<Accounts.Character>();
				accounts.roomStarts[room.room_uid] = DateTime.UtcNow.AddSeconds(room.waitTime_sec);
			}
			members.Add(Me);
			if (members.Count >= room.maximum_join)
			{
				accounts.roomStarts[room.room_uid] = DateTime.UtcNow;
			}
			StartDueRoom();
		}

		/// <summary>Counts the character's waiting room down; once it starts, sends its members to its map.</summary>
		private void StartDueRoom()
		{
			DateTime start;
			int at = accounts.rooms.FindIndex(r => r.room_uid == Me.roomUid);
			if (at < 0 || !accounts.roomStarts.TryGetValue(Me.roomUid, out start))
			{
				return;
			}
			PvpRoomDetailInfo room = accounts.rooms[at];
			room.waitTime_sec = Math.Max(0, (int)Math.Ceiling((start - DateTime.UtcNow).TotalSeconds));
			accounts.rooms[at] = room;
			if (room.waitTime_sec > 0)
			{
				return;
			}
			accounts.roomStarts.Remove(room.room_uid);
			foreach (Accounts.Character member in accounts.roomMembers[room.room_uid])
			{
				member.destination = room.map_no;
				member.session?.Send(new MobfieldChangeResponsePacket { mapNo = room.map_no });
			}
			accounts.roomMembers.Remove(room.room_uid);
		}

		/// <summary>The room list: the rooms of the asked mode that still wait for players, with the one the player is in; the dungeon points.</summary>
		private void AnswerPvp(object request, object reply)
		{
			// A character's dungeon points (technical battle) stand full.
			if (reply is ChrStatResponsePacket stat && constants.Find(GameConstants.DP_MAX) != null)
			{
				stat.inAdventurePoint = int.Parse(constants.Find(GameConstants.DP_MAX).value[0]);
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
				bool listed = asked.pvpRoomMode == PvpRoomMode.Normal ? IsFreeRoom(room) && accounts.roomStarts.ContainsKey(room.room_uid) : room.roomMode == asked.pvpRoomMode;
				if (listed)
				{
					int joined = accounts.roomMembers.ContainsKey(room.room_uid) ? accounts.roomMembers[room.room_uid].Count : 0;
					rooms.Add(new PvpRoomInfo { room_uid = room.room_uid, roomName = room.roomName, rule = room.rule, teamType = room.TeamType, mission_no = room.mission_no, current_join = joined, maximum_join = room.maximum_join, has_password = !string.IsNullOrEmpty(room.password), waitTime_sec = room.waitTime_sec, duration_sec = room.duration_sec, map_no = room.map_no });
				}
			}
			// Callers read the list and the room the player is in under these names.
			list.roomList = list.data = rooms.ToArray();
			list.current_room_uid = list.tryAccessToken = Me.roomUid;
		}
	}
}
