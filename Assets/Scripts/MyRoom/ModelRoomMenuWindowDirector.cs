/*
 * Builds a model-room menu window by running the builder's steps in a fixed order, creating the
 * window first and returning it last.
 */
namespace MyRoom
{
	public class ModelRoomMenuWindowDirector
	{
		public ModelRoomMenuWindow Create(IModelRoomMenuWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetGoModelRoomManager();
			builder.SetHousingButtonCommand();
			builder.SetPermissionButtonCommand();
			builder.SetRoomChangeButtonCommand();
			builder.SetModelRooms();
			builder.SetCloseButtonCommand();
			return builder.GetWindow();
		}
	}
}
