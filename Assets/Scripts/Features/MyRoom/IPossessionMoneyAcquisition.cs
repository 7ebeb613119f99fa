/*
 * Declares UpdateStart with a completion callback and a settable int possession_money.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IPossessionMoneyAcquisition
	{
		UnityEngine.Coroutine UpdateStart(System.Action dst);
		int possession_money { get; set; }
	}
}
