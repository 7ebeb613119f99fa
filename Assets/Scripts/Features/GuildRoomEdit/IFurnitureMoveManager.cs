using GuildRoom;
using UnityEngine;

namespace GuildRoomEdit
{
	/// <summary>
	/// Declares furniture movement: MovementSrart with a display object, a placement check, placing
	/// and cancelling, Update, removal by uid, and the converter and grid world. The edit manager
	/// can only be written.
	/// </summary>
	public interface IFurnitureMoveManager
	{
		void AddFloorPlaceInfo(FloorPlaceInfo place_info);
		bool CanPlacement();
		void Clear();
		void MovementSrart(Furniture furniture, GameObject display_object);
		void PlacementCancel();
		void PlacementFurniture();
		void Remove(long uid);
		void Update();
		Grid3DConverter converter { get; }
		IEditManager edit_manager { set; }
		GridWorld grid_world { get; }
	}
}
