/*
 * Holds a room's ceiling, wall and floor placements together with three pattern furniture items.
 * GetPatternResourcePaths lists the patterns' resource paths in ceiling, wall, floor order.
 */
using GuildRoom;

namespace GuildRoomEdit {

	public class PlacementData {

		public Furniture ceiling_pattern = null;
		public Furniture wall_pattern = null;
		public Furniture floor_pattern = null;

		public CeilingWallPlaceInfo[] ceilings;
		public CeilingWallPlaceInfo[] walls;
		public FloorPlaceInfo[] floors;

		public string[] GetPatternResourcePaths() {

			// The array always has three entries. A slot stays an empty string when its pattern or
			// the pattern's element is missing.
			var results = new string[] { string.Empty, string.Empty, string.Empty };

			FurnitureElement element;

			if(null != ceiling_pattern) {

				element = ceiling_pattern.furniture_element;
				if (null != element) results[0] = element.resource_path;

			}

			if(null != wall_pattern) {

				element = wall_pattern.furniture_element;
				if (null != element) results[1] = element.resource_path;

			}

			if(null != floor_pattern) {

				element = floor_pattern.furniture_element;
				if (null != element) results[2] = element.resource_path;

			}

			return results;

		}

	}

}
