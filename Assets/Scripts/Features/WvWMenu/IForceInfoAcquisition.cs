/*
 * Daily and total points of the blue, green and red forces, refreshed by a coroutine update that
 * takes a callback.
 */
using System;
using UnityEngine;

namespace WvWMenu
{
	public interface IForceInfoAcquisition
	{
		UnityEngine.Coroutine UpdateStart(Action dst);
		int daily_blue_point { get; }
		int daily_green_point { get; }
		int daily_red_point { get; }
		int total_blue_point { get; }
		int total_green_point { get; }
		int total_red_point { get; }
	}
}
