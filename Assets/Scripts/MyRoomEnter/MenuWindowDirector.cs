
/*
 * Fixes the order of builder calls that produce a menu window, with CreateWindow first because the
 * later setters need the window.
 */
namespace MyRoomEnter
{
	public class MenuWindowDirector 
	{
		public MenuWindowDirector()
		{
		}
		
		public MenuWindow Create(IMenuWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetRoomEnterManager();
			builder.SetGoOtherRoomButtonCommand();
			builder.SetCloseButtonCommand();
			builder.SetHelpBookElement();
			return builder.GetWindow();
		}
	}
}
