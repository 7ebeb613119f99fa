/*
 * Declares UpdateHousingStatus with a completion callback, and a read-only
 * GuildRoomHouseLevelUpElement status.
 */
using System;
using GuildRoomEdit;
using UnityEngine;

namespace GuildRoom
{
	public interface IHousingStatusManager
	{
		Coroutine UpdateHousingStatus(Action dst);
		GuildRoomHouseLevelUpElement status { get; }
	}
}
