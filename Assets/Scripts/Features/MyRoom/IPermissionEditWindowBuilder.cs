/*
 * Declares CreateWindow, GetWindow and setters for a PermissionEditWindow's approved list, back
 * command, max count and manager.
 */
namespace MyRoom
{
	public interface IPermissionEditWindowBuilder
	{
		void CreateWindow();
		PermissionEditWindow GetWindow();
		void SetApprovedListAcquisition();
		void SetBackButtonCommand();
		void SetMaxCount();
		void SetPermissionManager();
	}
}
