/*
 * Declares CreateWindow, GetWindow and setters for a BulkPurchaseDialog's close command, help
 * element, product id and room enter manager.
 */
using MyRoomEnter;

namespace ModelRoom
{
	public interface IBulkPurchaseDialogBuilder
	{
		void CreateWindow();
		BulkPurchaseDialog GetWindow();
		void SetCloseButtonCommand();
		void SetHelpBookElement();
		void SetProductID();
		void SetRoomEnterManager();
	}
}
