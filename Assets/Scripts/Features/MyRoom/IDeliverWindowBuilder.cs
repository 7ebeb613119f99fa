/*
 * Declares CreateWindow, GetWindow and setters for a DeliverWindow's cancel command, deliver items
 * and manager.
 */
namespace MyRoom
{
	public interface IDeliverWindowBuilder
	{
		void CreateWindow();
		DeliverWindow GetWindow();
		void SetCancelButtonCommand();
		void SetDeliverItems();
		void SetDeliverManager();
	}
}
