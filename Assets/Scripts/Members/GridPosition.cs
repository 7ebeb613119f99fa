using System.Collections.Generic;

namespace GuildRoomEdit
{
	/// <summary>A cell of the room grid (the x and z of a floor piece; the slot of a ceiling or wall piece as x).</summary>
	public struct GridPosition
	{
		public int x;
		public int y;

		public GridPosition(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public partial class CeilingWallPlaceInfo
	{
		public long uid
		{
			get { return furniture.uid; }
		}

		/// <summary>The slot, as the layout's first position.</summary>
		public GridPosition grid_pos
		{
			get { return new GridPosition(placement_no, 0); }
		}

		/// <summary>Ceiling and wall pieces are not turned.</summary>
		public int angle
		{
			get { return 0; }
		}

		/// <summary>The surface the piece hangs on (ceiling or wall), from its furniture data.</summary>
		public FurnitureData.PlacementCategory attach_point
		{
			get
			{
				FurnitureElement element = furniture.furniture_element;
				return element != null ? (FurnitureData.PlacementCategory)element.placement_category : 0;
			}
		}

		/// <summary>The furniture of the accessories attached to the piece.</summary>
		public List<GuildRoom.Furniture> accessorys
		{
			get { return furniture.accessorys.ConvertAll(accessory => accessory.furniture); }
		}
	}

	public partial class FloorPlaceInfo
	{
		public long uid
		{
			get { return furniture.uid; }
		}

		public GridPosition grid_pos
		{
			get { return new GridPosition(placement_x, placement_z); }
		}

		/// <summary>The furniture of the accessories attached to the piece.</summary>
		public List<GuildRoom.Furniture> accessorys
		{
			get { return furniture.accessorys.ConvertAll(accessory => accessory.furniture); }
		}
	}
}
