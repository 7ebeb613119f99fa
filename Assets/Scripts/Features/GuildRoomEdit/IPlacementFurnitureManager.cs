using MyRoom;
using System;
using UnityEngine;

namespace GuildRoomEdit
{
	/// <summary>
	/// Declares a coroutine that hands a GuildRoomEdit.PlacementData to the given callback.
	/// </summary>
	public interface IPlacementFurnitureManager
	{
		UnityEngine.Coroutine GetPlacementFurniture(Action<GuildRoomEdit.PlacementData> dst);
	}
}
