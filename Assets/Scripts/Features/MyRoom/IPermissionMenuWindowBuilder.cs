/*
 * Declares CreateWindow, GetWindow and setters for a PermissionMenuWindow's characters and its
 * close, edit, housing, model room, publish setting and room change commands.
 */
namespace MyRoom
{
	public interface IPermissionMenuWindowBuilder
	{
		void CreateWindow();
		PermissionMenuWindow GetWindow();
		void SetCloseButtonCommand();
		void SetEditButtonCommand();
		void SetHousingButtonCommand();
		void SetModelRoomButtonCommand();
		void SetPermissionCharacters();
		void SetPublishSettingButtonCommand();
		void SetRoomChangeButtonCommand();
	}
}
