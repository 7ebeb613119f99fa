/*
 * Recent log bars, refreshed by a coroutine update that takes a callback.
 */
using System;
using UnityEngine;

namespace WvWMenu
{
	public interface IRacentLogListAcquisition
	{
		UnityEngine.Coroutine UpdateStart(Action dst);
		RacentLogBar.BarMetaData[] logs { get; }
	}
}
