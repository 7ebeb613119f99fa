/*
 * Declares UpdateFurniture with a completion callback, a read-only Furniture array and a read-only
 * int garage_max.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IGarageFurnitureManager
	{
		Coroutine UpdateFurniture(Action dst);
		GuildRoom.Furniture[] furnitures { get; }
		int garage_max { get; }
	}
}
