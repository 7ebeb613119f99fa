/*
 * Declares UpdateStart with a completion callback and an array of PurchaseRoomBar entries.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IPurchaseRoomListAcquisition
	{
		Coroutine UpdateStart(Action dst);
		PurchaseRoomBar.BarMetaData[] rooms { get; }
	}
}
