/*
 * Declares the coroutines Accept, which takes a to_garage flag, AcceptAll, which reports two
 * CatalogItemInfo arrays, AllDestroy and UpdateAcceptItems. It also declares the accept items, the
 * request item and amount, and the frame selection. IMiningManager extends this interface.
 */
using GuildRoom;
using System;
using UnityEngine;

namespace GuildRoomField
{
	public interface IHarvestManager
	{
		Coroutine Accept(Action<ServerApiResult> dst, bool to_garage);
		Coroutine AcceptAll(Action<CatalogItemInfo[], CatalogItemInfo[]> dst);
		Coroutine AllDestroy(Action dst);
		Coroutine UpdateAcceptItems(Action<ServerApiResult> dst);
		CatalogItemInfo[] accept_items { get; }
		int accept_request_amount { get; set; }
		CatalogItemInfo accept_request_item { get; set; }
		ISelectFrameManager select_frame_manager { get; set; }
	}
}
