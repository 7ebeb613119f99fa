using GuildRoom;
using GuildRoomEdit;
using System;

namespace FurnitureControl
{
	public interface IPlacementAccessoryManager
	{
		void PlacementAccessory(Action dst);
		Furniture furniture { get; set; }
		Furniture pedestal { set; }
	}
}
