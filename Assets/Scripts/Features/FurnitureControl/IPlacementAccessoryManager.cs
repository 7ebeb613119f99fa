using GuildRoom;
using GuildRoomEdit;
using System;

namespace FurnitureControl
{
	/// <summary>Places the chosen accessory; it is also the manager that holds the choice.</summary>
	public interface IPlacementAccessoryManager : ISelectAccessoryManager
	{
		void PlacementAccessory(Action dst);
		Furniture furniture { get; set; }
		Furniture pedestal { set; }
	}
}
