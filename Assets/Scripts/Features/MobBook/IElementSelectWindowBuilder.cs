/*
 * Declares CreateWindow, GetWindow and setters for an ElementSelectWindow's entries and commands.
 */
namespace MobBook
{
	public interface IElementSelectWindowBuilder
	{
		void CreateWindow();
		ElementSelectWindow GetWindow();
		void SetBackButtonCommand();
		void SetElementBarCommand();
		void SetElements();
	}
}
