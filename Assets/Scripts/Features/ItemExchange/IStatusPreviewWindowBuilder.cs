/*
 * Declares CreateWindow, GetWindow and setters for a StatusPreviewWindow's item and its OK and
 * close buttons.
 */
namespace ItemExchange
{
	public interface IStatusPreviewWindowBuilder
	{
		void CreateWindow();
		StatusPreviewWindow GetWindow();
		void SetCloseButtonCommand();
		void SetCloseButtonText();
		void SetItem();
		void SetOKButtonCommand();
		void SetOKButtonText();
	}
}
