/*
 * Pairs one floor placement with its scene GameObject.
 */
using UnityEngine;
using GuildRoom;

namespace GuildRoomEdit {

	public class FloorObject {

		public FloorPlaceInfo place_info;
		public GameObject game_object;
	}
}
