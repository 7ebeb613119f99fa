/*
 * Declares UpdateStart with a completion callback, and a read-only furniture_count and max.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IFurnitureWarehouseStackAcquisition
	{
		UnityEngine.Coroutine UpdateStart(System.Action dst);
		int furniture_count { get; }
		int max { get; }
	}
}
