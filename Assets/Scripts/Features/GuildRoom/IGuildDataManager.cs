/*
 * Declares GetGuildInfo, a coroutine that hands a GuildInfo to the given callback.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IGuildDataManager
	{
		UnityEngine.Coroutine GetGuildInfo(Action<GuildInfo> dst);
	}
}
