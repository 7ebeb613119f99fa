/*
 * Holds an accessory and a Transform; IPlacementAccessoryManager builds on this interface.
 */
using GuildRoom;
using GuildRoomEdit;
using UnityEngine;

namespace FurnitureControl
{
	public interface ISelectAccessoryManager
	{
		Accessory accessory { get; set; }
		Transform transform { get; set; }
	}
}
