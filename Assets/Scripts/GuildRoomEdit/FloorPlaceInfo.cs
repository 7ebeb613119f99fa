/*
 * The floor placement of one furniture item, as a grid cell and an angle. GetPosition turns these
 * into the item's centre position.
 */
using UnityEngine;
using GuildRoom;

namespace GuildRoomEdit {

	public partial class FloorPlaceInfo {

		public Furniture furniture;

		public int placement_x;
		public int placement_z;
		public int angle;

		public Vector3 GetPosition(Grid3DConverter converter) {
			
			// The footprint is 1x1 when the furniture has no element.
			float width = 1;
			float height = 1;

			FurnitureElement element = furniture.furniture_element;

			if(element != null) {
				width = element.grid_width;
				height = element.grid_height;
			}

			// Odd multiples of 90, such as 90 or 270, swap the footprint, so a 2x1 item at 90
			// degrees becomes 1x2.
			if(1 == angle / 90 % 2) {

				var temp = width;
				width = height;
				height = temp;
			}

			var answer =  converter.GetPosition(placement_x, placement_z);

			answer += converter.GetCenterLocalPosition(width, height);

			return answer;
		}


	}

}
