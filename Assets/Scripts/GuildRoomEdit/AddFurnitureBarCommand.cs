/*
 * A bar command that switches to the next window only while the clicked bar's metadata reports at
 * least one item remaining. Otherwise the click does nothing.
 */
using UnityEngine;
using GuildRoom;

namespace GuildRoomEdit {

	public class AddFurnitureBarCommand : ChangeWindowBarCommand {

		public AddFurnitureBarCommand() {}

		public AddFurnitureBarCommand(GameObject window_object, int next_window_type) : base(window_object, next_window_type) {}

		public override void Execute(BarBase bar) {

			var meta_data = (AddFurnitureBar.BarMetaData)bar.MetaData;

			if (0 < meta_data.rest_amount) base.Execute(bar);
						
		}

	}
}
