/*
 * Declares UpdateStart, a coroutine with a completion callback, and an array of MobBar entries.
 */
using System;
using UnityEngine;

namespace MobBook
{
	public interface IMobListAcquisiton
	{
		Coroutine UpdateStart(System.Action dst);
		MobBar.BarMetaData[] mobs { get; }
	}
}
