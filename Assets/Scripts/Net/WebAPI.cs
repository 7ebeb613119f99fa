using System;
using System.Collections;
using UnityEngine;

/// <summary>Server requests of the technical battle room lists.</summary>
public static class WebAPI
{
	/// <summary>The technical battle rooms: those open to join, or (is_inspection) those open to watch.</summary>
	public static Coroutine TechnicalGetPvpRoomInfoList(bool is_inspection, Action<long, PvpRoomInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket<PvpListRoomResponsePacket>(delegate(PvpListRoomResponsePacket packet)
		{
			dst(packet.tryAccessToken, packet.data ?? new PvpRoomInfo[0]);
		}, new PvpListRoomRequestPacket(is_inspection, 0, PvpRoomMode.Technical, PvRuleElement.TeamType.None, false));
	}

	/// <summary>
	/// The detail of a technical battle room (null when the server has none). The room is asked for
	/// by its uid alone; the course and type of its dungeon are not part of the request.
	/// </summary>
	public static IEnumerator TechnicalGetPvpRoomDetailInfo(long room_uid, int courses, int type, Action<PvpRoomDetailInfo?> dst)
	{
		yield return CommonApi.PvpGetRoomDetailStart(dst, room_uid);
	}
}
