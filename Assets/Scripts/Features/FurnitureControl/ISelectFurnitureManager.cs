using GuildRoom;

namespace FurnitureControl
{
	/// <summary>
	/// Holds the furniture chosen from storage for the next placement.
	/// </summary>
	public interface ISelectFurnitureManager
	{
		Furniture furniture { get; set; }
	}
}
