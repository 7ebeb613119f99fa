using GuildRoom;
using System;
using UnityEngine;

namespace GuildRoomEdit
{
	/// <summary>
	/// Declares a Furniture store with add, remove and predicate lookups, and a coroutine that
	/// hands a Furniture array to its callback. FindAll tests FurnitureElement values while Find
	/// tests Furniture values.
	/// </summary>
	public interface IFurnitureWarehouseManager
	{
		void Add(Furniture furniture);
		Furniture Find(Predicate<Furniture> dst);
		Furniture[] FindAll(Predicate<FurnitureElement> dst);
		void Remove(Furniture furniture);
		Coroutine UpdateFurnitures(Action<Furniture[]> dst);
		Furniture[] furnitures { get; }
	}
}
