using GuildRoom;
using GuildRoomField;
using System;
using UnityEngine;

namespace GuildRoomMining
{
	public interface IMiningManager
	{
		Coroutine AcceptGuildRoomMaterial(System.Action dst);
		Coroutine AllDestroy(System.Action dst);
		Coroutine UpdateAcceptItems(System.Action<ServerApiResult> dst);
		CatalogItemInfo[] accept_items { get; }
		HarvestInfo[] failure_guild_room_materials { get; }
		ISelectFrameManager select_frame_manager { get; set; }
		HarvestInfo[] success_guild_room_materials { get; }
	}
}
