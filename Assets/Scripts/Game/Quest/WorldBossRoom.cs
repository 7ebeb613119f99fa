using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>State of a world boss room: still gathering players, fighting, or gone.</summary>
public enum WorldBossRoomState
{
	Finish = 0,
	Ready = 1,
	Progress = 2,
}

/// <summary>What the player has chosen that the next requests need.</summary>
public static class PreferenceMap
{
	/// <summary>The room (party) the player has reserved, as the server last told it; 0: none.</summary>
	public static long PartyId;
}

/// <summary>The world boss rooms the server last listed, by campaign and quest.</summary>
public static class QuestMapPeopleMenu
{
	private static PvpRoomInfo[] rooms = new PvpRoomInfo[0];

	public static void SetRooms(PvpRoomInfo[] list)
	{
		rooms = list ?? new PvpRoomInfo[0];
	}

	/// <summary>The rooms of the campaign's quest; joinableOnly leaves out the full ones.</summary>
	public static List<PvpRoomInfo> PartyList(int campaignId, bool joinableOnly, int questId)
	{
		List<PvpRoomInfo> list = new List<PvpRoomInfo>();
		foreach (PvpRoomInfo room in rooms)
		{
			if (room.campaign_id == campaignId && room.mission_no == questId && (!joinableOnly || room.current_join < room.maximum_join))
			{
				list.Add(room);
			}
		}
		return list;
	}
}

/// <summary>Asks the server for the room of a world boss quest (the world boss room list) and answers its state.</summary>
public class ApiRoomStatusGetBoss
{
	/// <summary>A room of the boss: its id and state (full rooms are fighting, the others still gathering).</summary>
	public class Room
	{
		public long partyID;
		public WorldBossRoomState state;
	}

	public class Response
	{
		/// <summary>Finish when the quest has no room.</summary>
		public WorldBossRoomState roomState;
		public Room room;
	}

	private readonly int questId;

	public ApiRoomStatusGetBoss(int questId)
	{
		this.questId = questId;
	}

	/// <summary>Runs the request; the player's reserved room and the room list are kept (PreferenceMap, QuestMapPeopleMenu).</summary>
	public IEnumerator Run(Action<Response> dst)
	{
		Response response = new Response();
		response.roomState = WorldBossRoomState.Finish;
		yield return CommonApi.WorldBossQuestListRoomStart(delegate(long reserveMapUid, PvpRoomInfo[] infos)
		{
			PreferenceMap.PartyId = reserveMapUid;
			QuestMapPeopleMenu.SetRooms(infos);
			if (infos == null)
			{
				return;
			}
			foreach (PvpRoomInfo info in infos)
			{
				if (info.mission_no == questId)
				{
					response.room = new Room();
					response.room.partyID = info.room_uid;
					response.room.state = info.current_join >= info.maximum_join ? WorldBossRoomState.Progress : WorldBossRoomState.Ready;
					response.roomState = response.room.state;
					break;
				}
			}
		}, 0);
		dst(response);
	}
}

/// <summary>Asks the server how many players have joined a quest's group raid (the quest accept list).</summary>
public class ApiRaidNumGet
{
	public class Response
	{
		public int raid_num;
	}

	private readonly int questId;

	public ApiRaidNumGet(int questId)
	{
		this.questId = questId;
	}

	public IEnumerator Run(Action<Response> dst)
	{
		Response response = new Response();
		yield return CommonApi.QuestAcceptListStart(delegate(QuestAcceptListResponse list)
		{
			if (list == null || list.wld_server_infoS == null)
			{
				return;
			}
			foreach (QuestWorldServerStatusInfo info in list.wld_server_infoS)
			{
				if (info.quest_id == questId)
				{
					response.raid_num = info.graid_join_num;
				}
			}
		});
		dst(response);
	}
}
