/*
 * Declares Plant, a coroutine that reports a ServerApiResult, and its item id, item uid, frame
 * selection and status manager.
 */
using System;
using UnityEngine;

namespace GuildRoomField
{
	public interface IPlantManager
	{
		Coroutine Plant(System.Action<ServerApiResult> dst);
		int item_id { get; set; }
		long item_uid { get; set; }
		ISelectFrameManager select_frame_manager { get; set; }
		IStatusManager status_manager { get; set; }
	}
}
