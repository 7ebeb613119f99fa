/*
 * Declares CreateWindow, GetWindow and setters for a PublishSettingWindow's manager and its back,
 * close, housing, model room, permission and room change commands.
 */
namespace MyRoom
{
	public interface IPublishSettingWindowBuilder
	{
		void CreateWindow();
		PublishSettingWindow GetWindow();
		void SetBackButtonCommand();
		void SetCloseButtonCommand();
		void SetHousingButtonCommand();
		void SetModelRoomButtonCommand();
		void SetPermissionButtonCommand();
		void SetPublishSettingManager();
		void SetRoomChangeButtonCommand();
	}
}
