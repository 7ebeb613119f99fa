/*
 * Declares two coroutines: one hands an int array to its callback, the other an array of
 * PossessionSeedInfo entries.
 */
using System;
using UnityEngine;

namespace GuildRoomField
{
	public interface ISeedManager
	{
		Coroutine GetNotPossessionSeeds( System.Action<int[]>	dst );
		Coroutine GetSeeds( System.Action<PossessionSeedInfo[]>	dst );
	}
}
