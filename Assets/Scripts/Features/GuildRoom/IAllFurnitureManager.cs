/*
 * Declares UpdateFurniture, a coroutine that takes a completion callback, and a read-only array of
 * furniture bar entries.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IAllFurnitureManager
	{
		UnityEngine.Coroutine UpdateFurniture(System.Action dst);
		FurnitureBar.BarMetaData[] furnitures { get; }
	}
}
