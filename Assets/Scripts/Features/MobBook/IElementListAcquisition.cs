/*
 * Declares a void Update and an array of ElementBar entries.
 */
namespace MobBook
{
	public interface IElementListAcquisition
	{
		void Update();
		ElementBar.BarMetaData[] elements { get; }
	}
}
