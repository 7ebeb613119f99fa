/*
 * Declares CreateWindow, GetWindow and setters for a MobListWindow's back command, left title and
 * mobs.
 */
namespace MobBook
{
	public interface IMobListWindowBuilder
	{
		void CreateWindow();
		MobListWindow GetWindow();
		void SetBackButtonCommand();
		void SetLeftTitleText();
		void SetMobs();
	}
}
