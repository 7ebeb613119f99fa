/*
 * Declares Shorten, a coroutine that reports a ServerApiResult, and its inputs: the bag and garage
 * amounts and item uids, the chosen shortening item and the use amount. The situation selection
 * can only be written, and shortage_amount can only be read.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IShortenManager
	{
		Coroutine Shorten(Action<ServerApiResult> dst);
		int amount_bag { get; set; }
		int amount_garage { get; set; }
		ISelectProductionSituationManager select_frame_manager { set; }
		int select_shortening_item { get; set; }
		int shortage_amount { get; }
		int use_amount { get; set; }
		long use_item_uid_bag { get; set; }
		long use_item_uid_garage { get; set; }
	}
}
