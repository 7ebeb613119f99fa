/*
 * Declares Shorten, a coroutine that reports a ServerApiResult. Its four collaborating managers
 * are write-only, so they can be handed in but never read back.
 */
using System;
using UnityEngine;

namespace GuildRoomField
{
	public interface IShortenManager
	{
		Coroutine Shorten(Action<ServerApiResult> dst);
		ISelectFrameManager select_frame_manager { set; }
		ISelectShorteningItemManager select_shortening_item_manager { set; }
		IShorteningItemManager shortening_item_manager { set; }
		IStatusManager status_manager { set; }
	}
}
