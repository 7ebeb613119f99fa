/*
 * Builds a RoomChangeWindow by running the builder's steps in a fixed order, then returns the
 * window it holds.
 */
namespace MyRoom
{
	public class RoomChangeWindowDirector
	{
		public RoomChangeWindowDirector()
		{
		}

		public RoomChangeWindow Create(IRoomChangeWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetRoomChangeManager();
			builder.SetRoomEnterManager();
			builder.SetRoom();
			builder.SetCancelButtonCommand();
			return builder.GetWindow();
		}
	}
}
