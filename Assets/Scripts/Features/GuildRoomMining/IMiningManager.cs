using GuildRoom;
using GuildRoomField;
using System;
using UnityEngine;

namespace GuildRoomMining
{
	/// <summary>The mining plots' manager; it is also a harvest manager, so the harvest windows serve it.</summary>
	public interface IMiningManager : GuildRoomField.IHarvestManager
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
