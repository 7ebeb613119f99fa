/*
 * Declares CreateWindow, GetWindow and setters for a MenuWindow's close and go other room
 * commands, help element and room enter manager.
 */
namespace MyRoomEnter
{
	public interface IMenuWindowBuilder
	{
		void CreateWindow();
		MyRoomEnter.MenuWindow GetWindow();
		void SetCloseButtonCommand();
		void SetGoOtherRoomButtonCommand();
		void SetHelpBookElement();
		void SetRoomEnterManager();
	}
}
