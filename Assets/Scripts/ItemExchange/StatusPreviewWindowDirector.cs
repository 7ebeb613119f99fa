/*
 * Runs a builder in fixed order: create window, button texts, item, button commands, then return
 * the window.
 */
namespace ItemExchange
{
	public class StatusPreviewWindowDirector
	{
		public StatusPreviewWindow Create(IStatusPreviewWindowBuilder builder)
		{
			builder.CreateWindow();

			builder.SetOKButtonText();
			builder.SetCloseButtonText();

			builder.SetItem();

			builder.SetOKButtonCommand();
			builder.SetCloseButtonCommand();

			return builder.GetWindow();
		}
	}
}
