/*
 * Runs an element select builder in a fixed order, creating the window before any step that
 * configures it.
 */
namespace MobBook
{
	public class ElementSelectWindowDirector 
	{
		public ElementSelectWindow Create(IElementSelectWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetElementBarCommand();
			builder.SetBackButtonCommand();
			builder.SetElements();
			return builder.GetWindow();
		}
	}
}
