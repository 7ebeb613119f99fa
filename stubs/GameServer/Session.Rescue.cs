// Stands in for the game server's rescues: a quest map's room (made for a quest under the quest rule, Session.Pushes.cs)
// whose player asks for rescue is listed on the rescue board while its maker is still in it and it is not full;
// a rescue asked for from the board puts the asker in that room and sends it to the room's map. A rescue that has
// ended (its maker left) or is full takes no one.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>The rooms whose players asked for rescue.</summary>
		private static readonly HashSet<long> rescues = new HashSet<long>();

		/// <summary>The rooms asking for rescue that one may still join.</summary>
		private IEnumerable<PvpRoomDetailInfo> OpenRescues()
		{
			return accounts.rooms.Where(r => rescues.Contains(r.room_uid) && r.playerInfoS.Length > 0 && r.playerInfoS.Length < r.maximum_join
				&& accounts.Find(r.playerInfoS[0].character_no)?.roomUid == r.room_uid);
		}

		/// <summary>A room's rescue asked for (or taken back); the rescue board's list.</summary>
		private void AnswerRescue(object request, object reply)
		{
			if (request is ReliefSetingsRequestPacket asked)
			{
				if (asked.relief)
				{
					rescues.Add(asked.roomUid);
				}
				else
				{
					rescues.Remove(asked.roomUid);
				}
			}
			if (reply is ReliefListResponsePacket list)
			{
				list.infoS = OpenRescues().Select(r => new ReliefListResponsePacket.ReliefInfo { questNo = r.any_master_id, currentJoin = r.playerInfoS.Length, maxJoin = r.maximum_join, createCharacterNo = r.playerInfoS[0].character_no, baseFieldNo = r.map_no, room_uid = r.room_uid }).ToArray();
			}
		}

		/// <summary>A rescue asked for from the board: the asker joins the room and goes to its map (after the reply).</summary>
		private void RescuePushes(object request)
		{
			if (request is ReliefMoveMapRequestPacket move && OpenRescues().Any(r => r.room_uid == move.room_uid))
			{
				PvpRoomDetailInfo room = accounts.rooms.Find(r => r.room_uid == move.room_uid);
				Join(room);
				Me.destination = room.map_no;
				Send(new MobfieldChangeResponsePacket { mapNo = room.map_no });
			}
		}
	}
}
