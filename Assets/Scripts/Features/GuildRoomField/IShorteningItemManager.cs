/*
 * Declares Update with a completion callback, and a read-only ShorteningBar item.
 */
using System;
using UnityEngine;

namespace GuildRoomField
{
	public interface IShorteningItemManager
	{
		Coroutine Update( System.Action dst );
		ShorteningBar.BarMetaData item { get; }
	}
}
