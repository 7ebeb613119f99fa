/*
 * Declares CreateWindow, GetWindow and setters for the close, element, field and race button
 * commands.
 */
namespace MobBook
{
	public interface IMenuWindowBuilder
	{
		void CreateWindow();
		MenuWindow GetWindow();
		void SetCloseButtonCommand();
		void SetElementButtonCommand();
		void SetFieldButtonCommand();
		void SetRaceButtonCommand();
	}
}
